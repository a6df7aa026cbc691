/*
 * Lets the inspector pick music, sound effect, snapshot and dialogue values plus a behaviour, then
 * hands this component to the scene's AudioManager when its trigger fires. Start finds the
 * manager, logs combinations it flags and fires at once for the Start trigger. Player collider
 * enter and exit fire the Enter and Exit triggers and can destroy a linked object. Update uses the
 * Escape key to toggle the manager's pause snapshot emitter on and off.
 */
using UnityEngine;

public class AudioTrigger : MonoBehaviour
{
    /// <summary>
/// The type of music event that can be played.
/// </summary>
[System.Serializable]
public enum Music
    {
        None,
        MusicOutdoor,
        MusicBattle,
        MusicIndoor,
        MusicEnding,
        AmbOutdoor,
        AmbIndoor,
    }

    /// <summary>
/// The type of dialogue event that can be played.
/// </summary>
public enum Dialogue
    {
        None,
        Intro,
        Vision1,
        Vision2,
        Vision3,
    }

    /// <summary>
/// The type of sfx event that can be played.
/// </summary>
public enum Sfx
    {
        None,
        SfxAmbOutdoor3D,
        SfxActivateCrystal,
        SfxBats,
        SfxSpectralSabre,
        SfxDig,
        SfxDragStoneOS,
        SfxDealDamage,
        SfxEndRound,
        SfxGhost,
        SfxHealthPickup,
        SfxJournal,
        SfxAttack,
        SfxInteract,
        SfxOpenGate,
        SfxLiftCard,
        SfxPlaceCard,
        SfxPlayerDirt,
        SfxPlayerGrass,
        SfxPlayerWood,
        SfxPoisoned,
        SfxReceiveDamage,
        SfxShield,
        SfxSwitchCard,
        SfxStones,
        SfxUseCard,
        SfxUseCardPassive
    }

    /// <summary>
/// The type of snapshot event that can be played.
/// </summary>
public enum Snap
    {
        None,
        SnapPause,
        SnapBattle
    }

    /// <summary>
/// The type of behaviour that can be triggered.
/// </summary>
public enum Behaviour
    {
        Ignore,
        Play,
        Stop,
        SetParameter
    }

    /// <summary>
/// The type of trigger that can activate behaviours.
/// </summary>
public enum Trigger
    {
        None,
        Start,
        Enter,
        Exit,
        KeyPress
    }

    /// <summary>
/// The type of key that can trigger events.
/// </summary>
public enum Key
    {
        None,
        Escape
    }

    [Header("FMOD")]
    public Music music;
    public Sfx soundEffects;
    public GameObject sFXGameObjectRef;
    public Snap snapshots;
    public Dialogue dialogue;
    public Behaviour behaviour;
    public string parameterName;
    /// <summary>
    /// Start logs an error for values of 0.5 or more unless the behaviour is SetParameter, so with
    /// Play, Stop or Ignore this should stay below 0.5.
    /// </summary>
    public float paramValue;

    [Header("Trigger")]
    public Trigger trigger;
    public Key key;
    /// <summary>
    /// Records whether Escape last started (true) or stopped (false) the pause snapshot, so
    /// alternate presses play and stop it.
    /// </summary>
    private bool keyPressed = false;

    [Header("Destroy")]
    public bool destroy = false;
    public GameObject destroyObject;

    private AudioManager audioManager;

    private void Start()
    {
        // This is null when the scene has no AudioManager; of the call sites, only the Start
        // trigger path below checks for that.
        audioManager = FindObjectOfType<AudioManager>();
        if (behaviour == Behaviour.Play && paramValue >= 0.50f)
        {
            Debug.LogError(this.gameObject + " can't have both 'PLAY' function and parameter value " + paramValue);
        }
        if (behaviour == Behaviour.Stop && paramValue >= 0.50f)
        {
            Debug.LogError(this.gameObject + " can't have both 'STOP' function and parameter value " + paramValue);
        }

        if (behaviour == Behaviour.Ignore && paramValue >= 0.50f)
        {
            Debug.LogError(this.gameObject + " can't have both 'IGNORE' function and parameter value " + paramValue);
        }

        if (music == Music.None && behaviour == Behaviour.SetParameter)
        {
            Debug.Log(this.gameObject + "<color=red> has </color>'SET PARAMETER'<color=red> but no music input</color>");
        }
        // Together these three checks log the same message in every case except a behaviour other
        // than Ignore paired with a trigger other than None.
        if(behaviour == Behaviour.Ignore && trigger == Trigger.None)
        {
            Debug.Log(this.gameObject + "<color=red> cant have both</color> BEHAVIOUR " + behaviour + "<color=red> &</color> TRIGGER " + trigger);
        }
        if(behaviour != Behaviour.Ignore && trigger == Trigger.None)
        {
            Debug.Log(this.gameObject + "<color=red> cant have both</color> BEHAVIOUR " + behaviour + "<color=red> &</color> TRIGGER " + trigger);
        }
        if (behaviour == Behaviour.Ignore && trigger != Trigger.None)
        {
            Debug.Log(this.gameObject + "<color=red> cant have both</color> BEHAVIOUR " + behaviour + "<color=red> &</color> TRIGGER " + trigger);
        }
        // The Start trigger fires once, here, after the checks above have run.
        if (trigger == Trigger.Start && audioManager != null)
        {
            audioManager.SoundManager(this);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // This responds only to colliders tagged Player, and only when this instance uses the
        // Enter trigger; Unity calls this only when one of the two colliders is a trigger.
        if (other.CompareTag("Player") && trigger == Trigger.Enter)
        {
            audioManager.SoundManager(this);
            if(destroy == true)
            {
                // Unity defers Destroy to the end of the frame, after the manager has received
                // this component. The log passes the object as context, so selecting the message
                // highlights it.
                Destroy(destroyObject);
                Debug.Log("Destroyed " + destroyObject, destroyObject);
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player") && trigger == Trigger.Exit)
        {
            audioManager.SoundManager(this);
            if (destroy == true)
            {
                Destroy(destroyObject);
                Debug.Log("Destroyed " + destroyObject);
            }
        }
    }

    private void Update()
    {
        // The first press starts the pause snapshot only for a snapshot-only setup: music and
        // sound effects must be None and a snapshot must be chosen.
        if(trigger == Trigger.KeyPress && key == Key.Escape && Input.GetKeyDown(KeyCode.Escape) && keyPressed == false &&
        music == Music.None && soundEffects == Sfx.None && snapshots != Snap.None)
        {
            Debug.Log("Escape pressed to <color=lime>'PLAY': </color>" + snapshots);
            keyPressed = true;
            audioManager.snapPauseEmitter.Play();
        }
        else if (trigger == Trigger.KeyPress && key == Key.Escape && Input.GetKeyDown(KeyCode.Escape) && keyPressed == true)
        {
            // A later press while keyPressed is true stops the emitter; this branch does not
            // recheck the music, sound effect or snapshot fields.
            Debug.Log("Escape pressed to <color=#ff81c0>'STOP': </color>" + snapshots);
            keyPressed = false;
            audioManager.snapPauseEmitter.Stop();
        }
    }

}
