/*
 * Keeps a list of colliders on one layer that are inside the player's trigger and, at a fixed
 * rate, picks the nearest one carrying an Interactable as the focused target. Update starts a
 * coroutine whenever none is running; each run unfocuses the previous target, forgets it if it
 * left the collider radius, rescans, then waits before clearing the running flag. The interact
 * input calls Interact on that target unless it is automatic. Static interaction start and stop
 * events flip the listed objects whose kind matches the interaction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Player
{
    public class PlayerInteract: MonoBehaviour
    {
        [Tooltip("Collider which decides the range at which the player is able to interact with other objects")]
        public SphereCollider interactCollider;
        [Tooltip("How many times the script attempts to check for nearby 'Interactables'. Higher values means more consistent tracking, while lower values lower performance cost")]
        public int checksPerSecond = 20;
        [Tooltip("The layer used to check if something is interactable")]
        public int InteractableLayer;

        [SerializeField]
        private List<ToggleableObject> toggles = new List<ToggleableObject>();
    
        /// <summary>
        /// Colliders on the interactable layer currently inside the trigger, added on enter and
        /// removed on exit.
        /// </summary>
        private List<Collider> nearbyInteractables;
        /// <summary>
        /// Kept across scans and cleared only when the player moves beyond the collider radius.
        /// </summary>
        private Interactable closestInteractable;
        private Vector3 curPos;
        /// <summary>
        /// Ensures one CheckInteractables run at a time; the coroutine clears it after its wait.
        /// </summary>
        private bool coroutineIsRunning = false;
        private IEnumerator routine;
        
        public enum interactionType
        {
        Dig,
        Speak
        }

        [System.Serializable]
        public struct ToggleableObject
        {
            public GameObject tObject;
            public interactionType interactionType;
        }

        private void OnValidate()
        {
            if (interactCollider == null)
            {
                Debug.LogWarning("Collider reference missing!", this);
            }
        }

        private void Awake()
        {
            nearbyInteractables = new List<Collider>();

            // Static events: subscribing in Awake and unsubscribing in OnDestroy keeps the toggles
            // working while this component is disabled.
            Interactable.interactionStartedEventStat += ToggleObject;
            Interactable.interactionStoppedEventStat += ToggleObject;
        }

        private void TryInteract()
        {
            if (closestInteractable == null)
            {
                Debug.Log("No 'Interactable' in range...");
                return;
            }

            // Targets flagged Automatic do not respond to the interact input.
            if (!closestInteractable.Automatic)
            {
                closestInteractable.Interact();
            }
        }

        /// <summary>
        /// Handles both started and stopped events; Dig entries react only to InteractableDig and
        /// Speak entries only to InteractableSpeak.
        /// </summary>
        private void ToggleObject(Interactable interaction)
        {
            foreach (ToggleableObject toggleObject in toggles)
            {
                if (toggleObject.tObject != null)
                {
                    if (toggleObject.interactionType == interactionType.Dig && interaction is InteractableDig)
                    {
                        toggleObject.tObject.SetActive(!toggleObject.tObject.activeSelf);
                    }
                    if (toggleObject.interactionType == interactionType.Speak && interaction is InteractableSpeak)
                    {
                        toggleObject.tObject.SetActive(!toggleObject.tObject.activeSelf);
                    }
                }
            }
        }

        private void Update()
        {
            if (!coroutineIsRunning)
            {
                routine = CheckInteractables();
                StartCoroutine(routine);
                coroutineIsRunning = true;
            }
        }

        private IEnumerator CheckInteractables()
        {
            curPos = transform.position;

            //Deactivate focus on closestinteractable
            if (closestInteractable != null)
            {
                // Focus is dropped every scan and restored only if FindClosestInteractable picks a
                // usable target again.
                closestInteractable.DeactivateFocus();
                //If player goes out of closestInteractable's range
                if (Vector3.Distance(transform.position, closestInteractable.transform.position) > interactCollider.radius)
                {
                    closestInteractable = null;
                }
            }

            //Find new closest interactable
            FindClosestInteractable();

            yield return new WaitForSeconds(1f / checksPerSecond);
            // Cleared only after the wait, so the next Update after it starts the following scan.
            coroutineIsRunning = false;
        }

        private void FindClosestInteractable()
        {
            // Destroyed interactables send no exit event, so they are dropped here.
            nearbyInteractables.RemoveAll(nearby => nearby == null);

            // With nothing nearby the previous target is kept; only the range check in
            // CheckInteractables clears it.
            if (nearbyInteractables.Count == 0)
            {
                return;
            }

            //Pick first interactable in the list
            Collider tempClosestCollider = nearbyInteractables[0];
            //Sanity check
            if (tempClosestCollider == null)
            {
                return;
            }

            //If theres more than 1 interactable, run through the entire list to find the closest one
            //Check done eitherway just to make sure its not null
            if (nearbyInteractables.Count > 1)
            {
                float dist = Vector3.Distance(curPos, tempClosestCollider.transform.position);

                //Start from 1
                for (int i = 1; i < nearbyInteractables.Count; i++)
                {
                    float tempDis = Vector3.Distance(curPos, nearbyInteractables[i].transform.position);
                    // Strict comparison keeps the earlier entry on ties; distances 3, 1, 2 select
                    // the second collider.
                    if (dist > tempDis)
                    {
                        tempClosestCollider = nearbyInteractables[i];
                        dist = tempDis;
                    }
                }

                //After finding the closest collider, sanity check again
                //Safe guard against unbalanced add/removes 
                if (tempClosestCollider == null)
                {
                    return;
                }
            }

            //Check if the closest object has an interactable
            if (!tempClosestCollider.TryGetComponent<Interactable>(out Interactable foundInteractable))
            {
                // The nearest collider is used even without an Interactable, in which case the
                // earlier target stays.
                Debug.LogWarning("Couldn't find 'Interactable' on closest object");
                return;
            }

            //Set the closestinteractable
            closestInteractable = foundInteractable;

            //After finding the closest interactable, check if it's interactable
            //After that just focus on the object
            if (closestInteractable.canBeInteracted && !Interactable.currentlyInteracting)
            {
                // The target is stored even when focus is withheld, so TryInteract can still call
                // Interact on it.
                closestInteractable.ActivateFocus();
            }
        }
    
        private void OnTriggerEnter(Collider other)
        {
            // Rejecting duplicates keeps each collider listed at most once.
            if (nearbyInteractables.Contains(other))
            {
                Debug.LogWarning("This interactable is already in the list!");
                return;
            }
        
            if (other.gameObject.layer == InteractableLayer)
            {
                nearbyInteractables.Add(other);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (nearbyInteractables.Contains(other))
            {
                nearbyInteractables.Remove(other);
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.magenta;
            // Draws the unscaled radius, the same value the range check uses.
            Gizmos.DrawWireSphere(transform.position, interactCollider.radius);
        }

        private void OnEnable()
        {
            //Subscribe TryInteract to the interact input
            InputManager.InteractEvent += TryInteract;
        }

        private void OnDisable()
        {
            //Unsubscribe TryInteract from the interact input
            InputManager.InteractEvent -= TryInteract;
            // Disabling stops the running check, so the next Update starts a new one.
            coroutineIsRunning = false;
        }

        private void OnDestroy()
        {
            Interactable.interactionStartedEventStat -= ToggleObject;
            Interactable.interactionStoppedEventStat -= ToggleObject;
        }
    }
}
