/*
 * Dig-site interaction whose dialogue story starts a timed dig through the StartDig external
 * function, ending in a card-game fight, a vision, or a plain stop. The story's call runs
 * WaitUntilDug, which blocks stopping, plays the dig animation over two waits, swaps in a dug
 * replacement object, and only then lets the base class grant its item.
 */
using System.Collections;
using System.Collections.Generic;
using Ink.Runtime;
using UnityEngine;
using UnityEngine.Events;

public class InteractableDig : Interactable
{
    [Header("Dig-specific parameters.")]
    public UnityEvent DoneDiggingEvent;
    [Tooltip("Time-duration until the digging is done.")]
    public float diggingDuration;
    [Tooltip("Time-duration until the interaction-effect after digging runs.")]
    public float diggingEffectDuration;
    [Tooltip("The player-animation parameter that is set true after the digging is done.")]
    public string SecondDigAnimParamName;

    [Space]
    [Tooltip("If the dig-site will lead to a fight.")]
    public bool leadsToFight;
    [Tooltip("If the fight will be a boss-fight")]
    public bool isBossFight;
    
    [Space]
    [Tooltip("If the dig-site will lead to a vision.")]
    public bool leadsToVision;
    
    [Tooltip("Reference to the vision prefab that will be instantiated after digging if this leads to a vision.")]
    public GameObject visionCanvasPrefab;
    [Tooltip("Reference to the enemy prefab that the player will fight if this leads to a fight.")]
    public GameObject enemyToFightPrefab;
    [Tooltip("Reference to a port for the current enemy that the card-game should use.")] 
    public CurrentEnemyRefSO enemyRefScriptable;
    
    [Space]
    [Tooltip("Reference to a prefab that will take the place of this game-object after this interaction is done.")]
    public GameObject hasBeenDugObject;
    public static int timesDug;


    private void OnValidate()
    {
        // Runs in the editor; a zero or negative duration, such as -2, becomes 0.1.
        if (diggingDuration <= 0)
        {
            diggingDuration = 0.1f;
        }
    }

    public void Awake()
    {
        // Keeps the base stop from granting the item until WaitUntilDug has finished digging.
        itemCanBeFound = false;
    }

    public override void Interact()
    {
        // digIsBound is static and shared by every interactable, so only the first to interact
        // after an unbind owns StartDig; base StopInteract and OnDestroy clear it.
        if (DialogueSystem.story != null && canBeInteracted && !digIsBound)
        {
            DialogueSystem.story.BindExternalFunction("StartDig", () =>
            {
                StartCoroutine(WaitUntilDug());
            });
            
            digIsBound = true;
        }
        
        base.Interact();
    }

    public override void StopInteract()
    {
        if (!canStopInteract) { return; }
        base.StopInteract();
    }

    IEnumerator WaitUntilDug()
    {
        // Set before exiting the dialogue so StopInteract, which the base class hooks to dialogue
        // end, returns early while the dig plays out.
        canStopInteract = false;
        
        DialogueSystem.sceneDialogueSystem.ExitDialogue();
        
        enemyRefScriptable.currentEnemyPrefab = enemyToFightPrefab;
        
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.PlaySfxDig(transform.gameObject);
        }
        //start dig-animation
        PlayerAnimParamManager.SetPlayerAnimParam(SecondDigAnimParamName, true);
        yield return new WaitForSeconds(diggingDuration);
        DoneDiggingEvent?.Invoke();
        
        //reset dig-animation
        PlayerAnimParamManager.SetPlayerAnimParam(SecondDigAnimParamName, false);
        // The outcome starts after both waits, e.g. 1.5 s digging plus 0.5 s effect is 2 s after
        // StartDig.
        yield return new WaitForSeconds(diggingEffectDuration);

        // Blocks further interaction with this site; timesDug is static and counts digs across all
        // sites.
        canBeInteracted = false;
        
        timesDug++;
        
        if (leadsToFight && !leadsToVision)
        {
            GameTransitionManager.ActivateCardGame();

            if (isBossFight && AudioManager.Instance != null && AudioManager.Instance.sfxRumble != null)
            {
                AudioManager.Instance.sfxRumble.Stop();
            }
        }
        else if (leadsToVision && !leadsToFight)
        {
            Instantiate(visionCanvasPrefab).GetComponentInChildren<VisionStopper>().interaction = this;
            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.StartVisionMusic();
            }
        }
        else if (!leadsToFight && !leadsToVision)
        {
            // Stopping is re-enabled only in this branch; the base stop coroutine resumes in a
            // later frame, after itemCanBeFound below is true, so the item is still granted.
            canStopInteract = true;
            currentInteractable.StopInteract();
        }
        itemCanBeFound = true;

        if (hasBeenDugObject != null)
        {
            var spawnedDugObject = Instantiate(hasBeenDugObject, transform.position, transform.rotation);
            // Copies the parent's scale, so this object needs a parent, and hides the first
            // MeshRenderer found on it or its ancestors.
            spawnedDugObject.transform.localScale = transform.parent.localScale;
            GetComponentInParent<MeshRenderer>().enabled = false;
        }
    }
}
