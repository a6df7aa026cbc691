/*
 * Plays the referenced FMOD event as a one-shot whenever PlayButtonSfx is called, for example from
 * a UI button.
 */
using UnityEngine;
using FMODUnity;

public class ButtonSfx : MonoBehaviour
{
    public EventReference reference;

    public void PlayButtonSfx()
    {
        RuntimeManager.PlayOneShot(reference);
    }
}
