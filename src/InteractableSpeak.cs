/*
 * Dialogue interactable that, like the dig site, claims the shared StartDig binding when a story
 * exists and nobody holds it, binding a handler with no effect, then runs the base interaction.
 */
using UnityEngine;

public class InteractableSpeak : Interactable
{
    public override void Interact()
    {
        if (DialogueSystem.story != null && canBeInteracted && !digIsBound)
        {
            DialogueSystem.story.BindExternalFunction("StartDig", () =>
            {
                BoundVoid();
            });
            
            digIsBound = true;
        }
        
        if (Automatic)
        {
            Debug.Log("eeee");
        }
        
        base.Interact();
    }

    public override void StopInteract()
    {
        if (!canStopInteract) { return; }
        
        base.StopInteract();
    }

    void BoundVoid()
    {
        
    }
}
