/*
 * Connects a UI slider on the same object to an FMOD VCA volume. Start restores the saved level,
 * and SetVolume saves each change under "volume" plus the VCA name.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;

public class VcaController : MonoBehaviour
{
    [Header("References")]
    public Slider slider = null;

    [Header("Values")]
    public string VcaName;

    [SerializeField] private float vcaVolume;

    private FMOD.Studio.VCA VcaControll;

    private void Start()
    {
        VcaControll = RuntimeManager.GetVCA("vca:/" + VcaName);
        slider = GetComponent<Slider>();
        // A volume of 1 is used when no value has been saved under this key.
        VcaControll.setVolume(PlayerPrefs.GetFloat("volume" + VcaName, 1));
        VcaControll.getVolume(out vcaVolume);
        slider.value = vcaVolume;
    }

    public void SetVolume(float volume)
    {
        VcaControll.setVolume(volume);
        // The saved value is the volume read back from the VCA, not the argument passed in.
        VcaControll.getVolume(out vcaVolume);
        SavingPersistence.SaveKey(vcaVolume, "volume" + VcaName);
    }
}
