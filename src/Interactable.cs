using System;
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using FMODUnity;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Base for world objects the player interacts with. The interaction state is static, so only one
/// interaction is active at a time, and player input stays off until StopInteract's camera blend
/// has finished.
/// </summary>
public class Interactable : MonoBehaviour
{
    [Header("General interactable parameters")]
    [Tooltip("If the interactable should be interacted with on collision. (Make sure collider is not a trigger!)")]
    public bool Automatic;
    [Tooltip("The camera that will be transitioned to when this is interacted with. (Make sure it has higher priority that the 3D Camera)")]
    public GameObject InteractionCamObject;
    [Tooltip("The type of transition that will be made when the interaction cam is activated.")]
    public CinemachineBlendDefinition CamTransitionBlend;
    public GameObject InteractionPopupObject;
    [Tooltip("The name of the animation parameter for a possible interaction animation.")]
    public string InteractionAnimParamName;
    [Tooltip("FMOD event reference for the SFX called when the player interacts with this.")]
    public EventReference interactSfx;
    [Tooltip("The item to be found after completing this interaction.")]
    public ScriptableObject itemToFind;

    [Header("Inventory reference")]
    public InventoryObject Inventory;
    protected bool itemCanBeFound = true;

    [Space]
    [Header("Interaction events")]
    [Tooltip("Event called when this interaction starts.")]
    public UnityEvent InteractionEvent;
    [Tooltip("Event called when this interaction stops.")]
    public UnityEvent StoppedInteractionEvent;
    public static UnityAction<Interactable> interactionStartedEventStat;
    public static UnityAction<Interactable> interactionStoppedEventStat;
    public static event Action<string> OnJournalEntry;
    
    [HideInInspector]
    public bool canBeInteracted = true;
    
    /// <summary>
    /// Shared by every interactable. canStopInteract is cleared while a dig runs, so any stop
    /// request, including one from dialogue ending, is ignored.
    /// </summary>
    public static bool currentlyInteracting;
    public static Interactable currentInteractable;
    public static bool canStopInteract = true;
    
    /// <summary>
    /// Static because the Ink story is shared. It records whether some interactable holds the
    /// "StartDig" binding, so the function is bound only once and is unbound on stop or destroy.
    /// </summary>
    protected static bool digIsBound = false;

    private static CinemachineBlendDefinition currentBlend;
    private static string animParamStat;
    private bool itemFound;
    
    public void Start()
    {
        // Every instance listens for the end of dialogue, so InstanceStopInteract filters down to
        // the current interactable.
        DialogueSystem.sceneDialogueSystem.onDialogueEnd.AddListener(InstanceStopInteract);
        CombatEvents.OnGameResults += CheckPlayerWon;
    }
    
    public void ActivateFocus()
    {
        if (InteractionPopupObject != null)
        {
            InteractionPopupObject.SetActive(true);
        }
    }

    public void DeactivateFocus()
    {
        if (InteractionPopupObject != null)
        {
            InteractionPopupObject.SetActive(false);
        }
    }

    public virtual void Interact()
    {
        if (!canBeInteracted) { return; }
        
        currentlyInteracting = true;
        currentInteractable = this;
        
        InputManager.SetCanAct(false);
        
        //this should ideally not be code from this script, maybe there could be a script defining certain objects for Uis that will update all.
        if (GameTransitionManager.Instance.OverworldUiObject != null)
        {
            GameTransitionManager.Instance.OverworldUiObject.SetActive(false);
        }

        //Set animation parameter, if one is defined for this interaction.
        PlayerAnimParamManager.SetPlayerAnimParam(InteractionAnimParamName,true);
        // Kept static so the reset after the blend clears the parameter this interaction set.
        animParamStat = InteractionAnimParamName;
        
        //Transition cameras, if a camera is defined for this interaction.
        if (InteractionCamObject != null)
        {
            CamManager.TransitionToCam(InteractionCamObject, CamTransitionBlend, true);
        }

        // Remembered so the wait before releasing input matches this interaction's blend time.
        currentBlend = CamTransitionBlend;
        
        InteractionEvent?.Invoke();
        interactionStartedEventStat?.Invoke(this);
    }

    void InstanceStopInteract()
    {
        //just checking if this should be the current interactable
        if (currentInteractable == this)
        {
            currentInteractable.StopInteract();
        }
    }

    public virtual void StopInteract()
    {
        // Blocked during a dig; the dig sequence re-enables this before it stops the interaction
        // itself.
        if (!canStopInteract) { return; }
        
        // this is not a good solution. this works so that if an interactable has bound an external function and the player walks away it will be reset so another interactable can bind a new one.
        // more specific solutions are necessary
        if (DialogueSystem.story != null && digIsBound)
        {
            DialogueSystem.story.UnbindExternalFunction("StartDig");
            digIsBound = false;
        }

        GameTransitionManager.Instance.OverworldUiObject.SetActive(true);
        
        CamManager.TransitionCamBack();
        StartCoroutine(WaitThenStopInteract());
    }

    IEnumerator WaitThenStopInteract()
    {
        // Input and the item reward are held back until the camera has blended back.
        yield return new WaitForSeconds(currentBlend.m_Time);
        
        currentlyInteracting = false;
        interactionStoppedEventStat?.Invoke(this);
        
        // Reset animation parameter, if one is defined for this interaction.
        PlayerAnimParamManager.SetPlayerAnimParam(animParamStat, false);
        
        //this should also not only be from this script. its a weird updating flow it has now.
        InputManager.SetCanAct(true);

        // A lost fight reloads scene index 0 and grants no item.
        if (playerLost)
        {
            DontDestroyUI.instance.DestroyUI();
            SceneManager.LoadScene(0);
        }
        else if (itemToFind != null && !itemFound && itemCanBeFound)
        {
            // The journal key is the asset name in lower case. A type that is neither card nor
            // item is never added, but itemFound is still set.
            if (itemToFind is CardObject)
            {
                OnJournalEntry?.Invoke(itemToFind.name.ToLower());
                Inventory.Add((CardObject)itemToFind);
            }
            if (itemToFind is ItemObject)
            {
                OnJournalEntry?.Invoke(itemToFind.name.ToLower());
                Inventory.Add((ItemObject)itemToFind);
            }
            itemFound = true;
        }

        StoppedInteractionEvent?.Invoke();
    }

    private void OnCollisionEnter(Collision other)
    {
        if (Automatic && other.transform.CompareTag("Player"))
        {
            Interact();
        }
    }

    /// <summary>
    /// Every instance records the most recent combat result, not only results from fights it
    /// started.
    /// </summary>
    private bool playerLost;
    private void CheckPlayerWon(bool playerWon, string ignore)
    {
        playerLost = !playerWon;
    }

    private void OnDestroy()
    {
        // Removes the binding so the shared story does not keep a callback into a destroyed
        // object.
        if (DialogueSystem.story != null && digIsBound)
        {
            DialogueSystem.story.UnbindExternalFunction("StartDig");
            digIsBound = false;
        }
        DialogueSystem.sceneDialogueSystem.onDialogueEnd.RemoveListener(InstanceStopInteract);
        CombatEvents.OnGameResults -= CheckPlayerWon;
    }
}
