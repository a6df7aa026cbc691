/*
 * Counts elapsed time against the assigned clip's length and, once exceeded, ends the linked
 * interaction, stops the vision music and destroys the parent object.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class VisionStopper : MonoBehaviour
{
    public AnimationClip AnimationClip;

    [HideInInspector]
    public Interactable interaction;

    private float animClock = 0f;

    private void OnValidate()
    {
        if (isActiveAndEnabled && AnimationClip == null)
        {
            Debug.LogWarning("No animation clip reference! The vision will never end!", this);
        }
    }

    private void Update()
    {
        if (AnimationClip == null)
        {
            return;
        }

        animClock += Time.deltaTime;

        // Strict comparison: a 2 s clip ends on the first frame after more than 2 s have
        // accumulated.
        if (animClock > AnimationClip.length)
        {
            StopVision();
        }
    }

    /// <summary>
    /// Stops the vision animation 
    /// </summary>
    public void StopVision()
    {
        Interactable.canStopInteract = true;
        interaction.StopInteract();

        //Stop the music;
        AudioManager.Instance.StopVisionMusic();

        // Destroying the parent also removes this component, so Update does not call StopVision
        // again.
        Destroy(transform.parent.gameObject);
    }
}
