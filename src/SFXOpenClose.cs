using UnityEngine;
using FMODUnity;

// Script that plays sound on enable and another sound on disable

public class SFXOpenClose : MonoBehaviour
{
    [SerializeField] public FMODUnity.EventReference EnabledSFX;
    [SerializeField] public FMODUnity.EventReference DisabledSFX;

    public bool shouldPlaySFX;

    void Start()
    {

    }

    // Play one sound when enabling gameobject
    void OnEnable()
    {
        // Checked on both enable and disable so one flag silences both sounds.
        if (!shouldPlaySFX) return;

        RuntimeManager.PlayOneShot(EnabledSFX);

    }

    // Play another sound when disabling gameobject
    void OnDisable()
    {
        if (!shouldPlaySFX) return;

        RuntimeManager.PlayOneShot(DisabledSFX);

    }
}
