/*
 * Central audio controller for an FMOD-driven Unity game. One instance registers itself as the
 * static Instance and subscribes to combat, interaction, pause and dialogue events, turning them
 * into emitter Play/Stop calls, parameter changes and one-shot sounds. Scene music layers are
 * mostly faded through a "Volume" parameter on emitters that keep running, and the active scene's
 * build index (2 or 3) picks which layer. Battle music is driven both by the combat start/end
 * events and by Update, which watches the shared static enemy count. SoundManager lets scene
 * triggers describe a request as enum values and routes it onto the same emitters and PlaySfx
 * methods, using the eventEmitter field as a working slot.
 */
using System;
using System.Collections.Generic;
using FMODUnity;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// All emitter and event fields are filled in the Unity inspector. Most music and snapshot emitters
/// are null-checked before use, so a scene may leave them empty. The torch emitters, the SFX
/// emitters and the emitters reached through Update, Ending and BossProgress must be assigned
/// wherever those paths run.
/// </summary>
public class AudioManager : MonoBehaviour
{
    float distance;

    #region Dialogue

    /// <summary>
    /// Dialogue uses this list only for its bounds check and its IsNull check. The sound itself
    /// plays from the emitter at the same index in dialogueEmitters, so entries in both lists are
    /// expected to line up index by index.
    /// </summary>
    [Header("Dialogue FMOD Events")]
    public List<EventReference> DialogueVoicelineEvents = new List<EventReference>();
    public List<StudioEventEmitter> dialogueEmitters = new List<StudioEventEmitter>();

    #endregion

    /// <summary>
    /// Enemy count shared through the class rather than the instance and read every frame by
    /// Update. At 1 or more, battle music starts. At 0 or below, a stop countdown runs. Other code
    /// is expected to raise and lower it.
    /// </summary>
    public static int numberOfEnemies;

    #region Expensive Emitter

    /// <summary>
    /// Long-running music beds. Outdoor and indoor music are usually brought in and out by setting
    /// their "Volume" parameter to 1 or 0 rather than by Play/Stop, so their playback position
    /// carries on while silent.
    /// </summary>
    [Header("Music Emitter"), SerializeField]
    public StudioEventEmitter musicOutdoorEmitter;
    
    [SerializeField]
    public StudioEventEmitter musicBattleEmitter;
    
    [SerializeField]
    public StudioEventEmitter musicIndoorEmitter;

    [SerializeField]
    public StudioEventEmitter musicEndingEmitter;
    
    [SerializeField]
    public StudioEventEmitter musicMenuEmitter;

    [SerializeField]
    public StudioEventEmitter musicOutroEmitter;
    
    /// <summary>
    /// Ambience beds. StartVisionMusic stops the one for the current scene and StopVisionMusic
    /// plays it again.
    /// </summary>
    [SerializeField] 
    public StudioEventEmitter ambOutdoorEmitter;
    
    [SerializeField] 
    public StudioEventEmitter ambIndoorEmitter;

    /// <summary>
    /// Snapshot emitters: playing one applies its FMOD snapshot to the mix and stopping it releases
    /// it. Pause and battle each have their own, so both can be active at once.
    /// </summary>
    [Header("Snapshots"), SerializeField] 
    public StudioEventEmitter snapPauseEmitter;
    
    [SerializeField] 
    public StudioEventEmitter snapBattleEmitter;

    #endregion

    #region SFX Emitters

    /// <summary>
    /// Persistent emitters for sounds that loop or must be stopped later. The three torch emitters
    /// are only ever touched through their "Volume" parameter by the battle start/end handlers in
    /// scene 3.
    /// </summary>
    [Header("SFX Emitter")] 
    public StudioEventEmitter sfxPlayerDirt;
    public StudioEventEmitter sfxPlayerGrass;
    public StudioEventEmitter sfxPlayerWood;
    public StudioEventEmitter sfxPlayerStone;
    public StudioEventEmitter sfxRumble;
    public StudioEventEmitter sfxAmbOutdoor3D;
    
    public StudioEventEmitter sfxTorch1;
    public StudioEventEmitter sfxTorch2;
    public StudioEventEmitter sfxTorch3;

    /// <summary>
    /// Events fired with RuntimeManager.PlayOneShot by the PlaySfx methods below. No instance
    /// handle is kept, so these sounds cannot be stopped afterwards, which is why SoundManager's
    /// Stop behaviour only logs for sound effects.
    /// </summary>
    public EventReference sfxActivateCrystal;
    public EventReference sfxAttack;
    public EventReference sfxBats;
    public EventReference sfxDefeat;
    public EventReference sfxDig;
    public EventReference sfxDragStoneOS;
    public EventReference sfxEndRound;
    public EventReference sfxEnemyDestroyed;
    public EventReference sfxGhost;
    public EventReference sfxInteract;
    public EventReference sfxJournal;
    public EventReference sfxReceiveDamage;
    public EventReference sfxLiftCard;
    public EventReference sfxPlaceCard;
    public EventReference sfxOpenGate;
    public EventReference sfxDealDamage;
    public EventReference sfxPoisoned;
    public EventReference sfxHealthPickup;
    public EventReference sfxSpectralSabre;
    public EventReference sfxShield;
    public EventReference sfxSwitchCard;
    public EventReference sfxStones;
    public EventReference sfxUseCard;
    public EventReference sfxUseCardPassive;

    #endregion

    #region Gameplay

    /// <summary>
    /// Chosen by SoundManager from the trigger's Dialogue value and then played or stopped through
    /// eventEmitter.
    /// </summary>
    [Header("Dialogue Emitter")]
    public StudioEventEmitter dialogueVision1Emitter;
    public StudioEventEmitter dialogueVision2Emitter;
    public StudioEventEmitter dialogueVision3Emitter;
    
    [Header("Voice Emitter")]
    public StudioEventEmitter voiceIntroEmitter;

    #endregion
    
    #region Used Emitter

    /// <summary>
    /// Working slot written by SoundManager's inner switches. It is a field, not a local, so it
    /// keeps the last emitter chosen by an earlier call until a later switch overwrites it.
    /// </summary>
    [Header("Used Emitter")]
    public StudioEventEmitter eventEmitter;

    /// <summary>
    /// Global access point set in Awake. The first manager to wake keeps the slot.
    /// </summary>
    public static AudioManager Instance { get; private set; }

    #endregion
    

    /// <summary>
    /// Keeps a single manager: a second AudioManager that wakes while another is registered removes
    /// itself, otherwise it becomes the Instance.
    /// </summary>
    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            // Destroy(this) removes only this component; the duplicate's GameObject and its other
            // components remain in the scene.
            Destroy(this);
        }
        else
        {
            Instance = this;
        }
    }
    
    /// <summary>
    /// Subscribes to static events, which hold a reference to this object until removed. Every
    /// handler added here has a matching removal in OnDisable, so changes to one list need the same
    /// change in the other.
    /// </summary>
    void OnEnable()
    {
        CombatEvents.OnStartGame += StartBattleMusic;
        CombatEvents.OnEndGame += StopBattleMusic;
        CombatEvents.OnCardPlayed += PlaySfxCardPlayed;
        Interactable.interactionStartedEventStat +=
            PlaySfxInteract;
        PauseUI.OnPause += Paused;
        DialogueSystem.OnLineVoiceline +=
            Dialogue;
    }

    void OnDisable()
    {
        CombatEvents.OnStartGame -= StartBattleMusic;
        CombatEvents.OnEndGame -= StopBattleMusic;
        CombatEvents.OnCardPlayed -= PlaySfxCardPlayed;
        Interactable.interactionStartedEventStat -=
            PlaySfxInteract;
        PauseUI.OnPause -= Paused;
        DialogueSystem.OnLineVoiceline -=
            Dialogue;
    }
    
    /// <summary>
    /// Handler for CombatEvents.OnStartGame. It starts the battle music and battle snapshot, then
    /// raises the scene's layer Volume to 1: scene 2 raises the outdoor music; scene 3 raises the
    /// indoor music and all three torches. Any other build index only starts the battle emitters.
    /// </summary>
    void StartBattleMusic()
    {
        Debug.Log("Calling Battle Start...\nScene index: " + SceneManager.GetActiveScene().buildIndex.ToString());
        if (musicBattleEmitter != null)
        {
            musicBattleEmitter.Play();
        }

        if (snapBattleEmitter != null)
        {
            snapBattleEmitter.Play();
        }
        
        // The scene is looked up again on each branch. Example: in build index 3 the first test
        // fails and the else-if raises the indoor music and torches.
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            if (musicOutdoorEmitter != null)
            {
                musicOutdoorEmitter.SetParameter("Volume", 1);
            }

        }
        else if (SceneManager.GetActiveScene().buildIndex == 3)
        {
            if (musicIndoorEmitter != null)
            {
                musicIndoorEmitter.SetParameter("Volume", 1);
            }

            // The torch emitters have no null check here, so all three must be assigned in scene
            // 3.
            sfxTorch1.SetParameter("Volume", 1);
            sfxTorch2.SetParameter("Volume", 1);
            sfxTorch3.SetParameter("Volume", 1);
            Debug.Log("Battle Start - Stopping Music...");   
        }
    }

    /// <summary>
    /// Handler for CombatEvents.OnEndGame and the exact reverse of StartBattleMusic. It stops the
    /// battle music and snapshot and drops the same scene-dependent layers to Volume 0.
    /// </summary>
    void StopBattleMusic()
    {
        Debug.Log("Calling Battle End...");
        if (musicBattleEmitter != null)
        {
            musicBattleEmitter.Stop();
        }
        
        if (snapBattleEmitter != null)
        {
            snapBattleEmitter.Stop();
        }
        
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            if (musicOutdoorEmitter != null)
            {
                musicOutdoorEmitter.SetParameter("Volume", 0);
            }
        }
        else if (SceneManager.GetActiveScene().buildIndex == 3)
        {
            if (musicIndoorEmitter != null)
            {
                musicIndoorEmitter.SetParameter("Volume", 0);
            }
            sfxTorch1.SetParameter("Volume", 0);
            sfxTorch2.SetParameter("Volume", 0);
            sfxTorch3.SetParameter("Volume", 0);
            Debug.Log("Battle End - Starting Music...");  
        }
    }

    /// <summary>
    /// Called from outside this class and paired with StopVisionMusic. For the current scene (2
    /// outdoor, 3 indoor), it raises that scene's music Volume to 1 and stops its ambience bed, so
    /// music replaces ambience until the stop call.
    /// </summary>
    public void StartVisionMusic()
    {
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            if (musicOutdoorEmitter != null)
            {
                musicOutdoorEmitter.SetParameter("Volume", 1);
            }

            if (ambOutdoorEmitter != null)
            {
                ambOutdoorEmitter.Stop();
            }
        }
        else if (SceneManager.GetActiveScene().buildIndex == 3)
        {
            if (musicIndoorEmitter != null)
            {
                musicIndoorEmitter.SetParameter("Volume", 1);
            }

            if (ambIndoorEmitter != null)
            {
                ambIndoorEmitter.Stop();
            }
        }
    }

    /// <summary>
    /// Undoes StartVisionMusic for the same scene index: the music Volume goes back to 0 and the
    /// ambience bed is played again. Other scenes are left untouched.
    /// </summary>
    public void StopVisionMusic()
    {
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            if (musicOutdoorEmitter != null)
            {
                musicOutdoorEmitter.SetParameter("Volume", 0);
            }

            if (ambOutdoorEmitter != null)
            {
                ambOutdoorEmitter.Play();
            }
        }
        else if (SceneManager.GetActiveScene().buildIndex == 3)
        {
            if (musicIndoorEmitter != null)
            {
                musicIndoorEmitter.SetParameter("Volume", 0);
            }
            if (ambIndoorEmitter != null)
            {
                ambIndoorEmitter.Play();
            }
        }
    }

    /// <summary>
    /// Handler for PauseUI.OnPause: true applies the pause snapshot, false releases it. Without an
    /// assigned snapshot emitter the call does nothing.
    /// </summary>
    void Paused(bool isPaused)
    {
        if (snapPauseEmitter == null)
        {
            return;
        }
        
        if (isPaused == true)
        {
            snapPauseEmitter.Play();
        }
        else
        {
            snapPauseEmitter.Stop();
        }
    }

    #region Sfx Function

    /// <summary>
    /// Seconds the enemy count must stay at zero or below before Update stops the battle music.
    /// </summary>
    float stopTime = 5f;
    /// <summary>
    /// Tracks whether Update itself started battle music. It is separate from the emitters' own
    /// state, so battle music started by StartBattleMusic is not reflected here.
    /// </summary>
    bool isBattleMusicPlaying = false;
    /// <summary>
    /// Seconds accumulated toward stopTime while no enemies remain.
    /// </summary>
    float timer = 0f;
    /// <summary>
    /// Starts battle music and its snapshot on the first frame the shared enemy count reaches 1 or
    /// more, and stops them only after stopTime seconds with the count at 0 or below. Example: when
    /// the last enemy is removed at 60 fps, each frame adds about 0.0167 s, so the stop happens
    /// after roughly 300 frames.
    /// </summary>
    void Update()
    {
        // The isBattleMusicPlaying flag makes this fire once per battle rather than restarting the
        // emitters every frame.
        if (numberOfEnemies >= 1 && !isBattleMusicPlaying)
        {
            musicBattleEmitter.Play();
            snapBattleEmitter.Play();
            isBattleMusicPlaying = true;
            Debug.Log("BattleMusic <color=lime>Started</color>");

        }
        else if (numberOfEnemies <= 0 && isBattleMusicPlaying)
        {
            // The timer grows only in this branch, while music is playing and no enemies remain.
            timer += Time.deltaTime;

            if (timer >= stopTime)
            {
                musicBattleEmitter.Stop();
                snapBattleEmitter.Stop();
                isBattleMusicPlaying = false;
                Debug.Log("BattleMusic <color=red>Stopped</color>");
                // Reset so the next countdown starts from zero.
                timer = 0f;
            }
        }
    }
    
    /// <summary>
    /// Forwards a boss stage to the ending music's "BossProgression" parameter; the int is sent as
    /// the parameter's float value. Example: BossProgress(2) sets BossProgression to 2.
    /// </summary>
    public void BossProgress(int bossStage)
    {
        musicEndingEmitter.SetParameter("BossProgression", bossStage);
        Debug.Log("<color=cyan>Boss hit. Sets parameter </color>BossProgression <color=cyan> to: </color>" + bossStage.ToString() );
    }

    /// <summary>
    /// Footstep loop control. Only the stone emitter is driven: true plays it, false stops it. If
    /// that emitter is unassigned, both cases do nothing.
    /// </summary>
    public void PlaySfxWalking(bool IsWalking)
    {
        if (IsWalking && sfxPlayerStone != null)
        {
            sfxPlayerStone.Play();
        }
        else
        {
            if (sfxPlayerStone != null)
            {
                sfxPlayerStone.Stop();
            }
        }
    }
    #endregion

    /// <summary>
    /// Handler for DialogueSystem.OnLineVoiceline. It validates the line index against
    /// DialogueVoicelineEvents, fades out every dialogue emitter, then plays the emitter at that
    /// index and sets its "Progression" parameter. Example: with three events and dialogueNumber 2,
    /// all checks pass and dialogueEmitters[2] plays. With dialogueNumber 3, a warning is logged
    /// and nothing plays.
    /// </summary>
    public void Dialogue(
        int dialogueNumber, int progValue)
    {
        // An empty list turns the whole method into a silent no-op, with no warning.
        if (DialogueVoicelineEvents.Count <= 0)
        {
            return;
        }

        if (dialogueNumber >=
            DialogueVoicelineEvents.Count)
        {
            Debug.LogWarning(
                "NAH this voice line doesnt EXIST");
            return;
        }

        // A slot that exists but holds no event reference is rejected, so lines can be left unset
        // without error.
        if (DialogueVoicelineEvents[
                dialogueNumber].IsNull)
        {
            Debug.LogWarning(
                "No dialogue event reference found " +
                "for the called dialogue!");
            return;
        }

        // Every dialogue emitter is stopped with fade-out before the new line starts, so two voice
        // lines do not overlap.
        foreach (var emitter in
                 dialogueEmitters)
        {
            emitter
                .EventInstance
                .stop(
                    FMOD.Studio
                        .STOP_MODE.ALLOWFADEOUT);
        }

        // The index is checked against DialogueVoicelineEvents, not dialogueEmitters, so this list
        // must have at least as many entries.
        StudioEventEmitter dialogueEmitter =
            dialogueEmitters[dialogueNumber];

        dialogueEmitter.Play();
        dialogueEmitter.EventInstance.start();

        // The parameter is set after the instance is started, on the instance that is now playing.
        dialogueEmitter.SetParameter(
            "Progression",
            progValue);

        Debug.Log(
            "Dialogue emitter playing...");
    }

    
    /// <summary>
    /// Switches from the indoor bed to the ending music. Both emitters must be assigned.
    /// </summary>
    public void Ending()
    {
        musicIndoorEmitter.Stop();
        musicEndingEmitter.Play();
    }

    /// <summary>
    /// Handler for CombatEvents.OnCardPlayed. It plays the card's own event at the world origin and
    /// skips cards whose playCardSfx is unset.
    /// </summary>
    public void PlaySfxCardPlayed(Card card)
    {
        if (!card.playCardSfx.IsNull)
        {
            EventReference sound =
                card.playCardSfx;
            RuntimeManager
                .PlayOneShot(
                    sound,
                    new Vector3(0, 0, 0));

            Debug.Log(
                card.name +
                " SFX function played.");
        }
    }

    /// <summary>
    /// Generic one-shot for any event reference supplied by the caller, played at the world origin.
    /// </summary>
    public void PlaySound(
        EventReference sound)
    {
        RuntimeManager
            .PlayOneShot(
                sound,
                new Vector3(0, 0, 0));
    }

    /// <summary>
    /// Plays the event held in the given ButtonSfx's reference field at the world origin.
    /// </summary>
    public void PlaySfxButton(
        ButtonSfx sfx)
    {
        RuntimeManager
            .PlayOneShot(
                sfx.reference,
                new Vector3(0, 0, 0));
    }

    /// <summary>
    /// One of the positional helpers: the one-shot is placed at the given object's world position,
    /// so the event's 3D settings are evaluated from there. referenceObj must not be null. The
    /// helpers without a parameter play at the origin instead.
    /// </summary>
    public void PlaySfxActivateCrystal(
        GameObject referenceObj)
    {
        RuntimeManager
            .PlayOneShot(
                sfxActivateCrystal,
                referenceObj.transform.position);
    }

    public void PlaySfxBats(
        GameObject referenceObj)
    {
        RuntimeManager.PlayOneShot(
            sfxBats,
            referenceObj.transform.position);
    }

    public void PlaySfxDig(
        GameObject referenceObj)
    {
        RuntimeManager.PlayOneShot(
            sfxDig,
            referenceObj.transform.position);
    }

    public void PlaySfxDragStoneOS(
        GameObject referenceObj)
    {
        RuntimeManager.PlayOneShot(
            sfxDragStoneOS,
            referenceObj.transform.position);
    }

    /// <summary>
    /// Non-positional helper: plays at (0, 0, 0) like the other parameterless PlaySfx methods.
    /// </summary>
    public void PlaySfxEndRound()
    {
        RuntimeManager
            .PlayOneShot(
                sfxEndRound,
                new Vector3(0, 0, 0));
    }

    public void PlaySfxJournal(
        GameObject referenceObj)
    {
        RuntimeManager.PlayOneShot(
            sfxJournal,
            referenceObj.transform.position);
    }

    public void PlaySfxDefeat()
    {
        RuntimeManager
            .PlayOneShot(
                sfxDefeat,
                new Vector3(0, 0, 0));
    }

    public void PlaySfxEnemyDestroyed()
    {
        RuntimeManager
            .PlayOneShot(
                sfxEnemyDestroyed,
                new Vector3(0, 0, 0));
    }

    public void PlaySfxGhost(
        GameObject referenceObj)
    {
        RuntimeManager.PlayOneShot(
            sfxGhost,
            referenceObj.transform.position);
    }

    public void PlaySfxReceiveDamage(
        GameObject referenceObj)
    {
        RuntimeManager.PlayOneShot(
            sfxReceiveDamage,
            referenceObj.transform.position);
    }

    public void PlaySfxOpenGate(
        GameObject referenceObj)
    {
        RuntimeManager.PlayOneShot(
            sfxOpenGate,
            referenceObj.transform.position);
    }
    
    public void PlaySfxDealDamage()
    {
        RuntimeManager.PlayOneShot(
            sfxDealDamage,
            new Vector3(0, 0, 0));
    }

    /// <summary>
    /// Handler for Interactable.interactionStartedEventStat. It plays the interacting object's own
    /// interactSfx at the world origin rather than a field of this class.
    /// </summary>
    public void PlaySfxInteract(Interactable instance )
    {
        RuntimeManager
            .PlayOneShot(
                instance.interactSfx,
                new Vector3(0, 0, 0));
    }

    public void PlaySfxPoisoned(
        GameObject referenceObj)
    {
        RuntimeManager.PlayOneShot(
            sfxPoisoned,
            referenceObj.transform.position);
    }

    public void PlaySfxHealthPickup(
        GameObject referenceObj)
    {
        RuntimeManager
            .PlayOneShot(
                sfxHealthPickup,
                referenceObj.transform.position);
    }
    
    public void PlaySfxSpectralSabre()
    {
        RuntimeManager.PlayOneShot(
            sfxSpectralSabre,
            new Vector3(0, 0, 0));
    }
    
    public void PlaySfxAttack()
    {
        RuntimeManager.PlayOneShot(
            sfxAttack,
            new Vector3(0, 0, 0));
    }

    public void PlaySfxLiftCard()
    {
        RuntimeManager.PlayOneShot(
            sfxLiftCard,
            new Vector3(0, 0, 0));
    }

    public void PlaySfxPlaceCard()
    {
        RuntimeManager.PlayOneShot(
            sfxPlaceCard,
            new Vector3(0, 0, 0));
    }

    /// <summary>
    /// Positional: the card-switch sound plays where referenceObj is.
    /// </summary>
    public void PlaySfxSwitchCard(
        GameObject referenceObj)
    {
        RuntimeManager
            .PlayOneShot(
                sfxSwitchCard,
                referenceObj.transform.position);
    }

    public void PlaySfxStones(
        GameObject referenceObj)
    {
        RuntimeManager.PlayOneShot(
            sfxStones,
            referenceObj.transform.position);
    }

    public void PlaySfxUseCard()
    {
        RuntimeManager.PlayOneShot(
            sfxUseCard,
            new Vector3(0, 0, 0));
    }
    
    public void PlaySfxUseCardPassive()
    {
        RuntimeManager.PlayOneShot(
            sfxUseCardPassive,
            new Vector3(0, 0, 0));
    }

    public void PlaySfxShield()
    {
        RuntimeManager.PlayOneShot(
            sfxShield,
            new Vector3(0, 0, 0));
    }

    #region  Sound Switch Case

    /// <summary>
    /// Routes an AudioTrigger to sounds. The trigger's behaviour picks Ignore (log only), Play,
    /// Stop or SetParameter, and its Music, Sfx, Snap and Dialogue values pick the targets. Each
    /// action acts only when exactly one of the relevant categories is set. Sound effects are fired
    /// immediately as one-shots; the other categories are resolved into eventEmitter and then
    /// played, stopped or given a parameter.
    /// </summary>
    public void SoundManager(AudioTrigger audioTrigger)
    {
        AudioTrigger.Music music =
            audioTrigger.music;
        AudioTrigger.Sfx sfx =
            audioTrigger.soundEffects;
        AudioTrigger.Trigger trigger =
            audioTrigger.trigger;
        float paramValue =
            audioTrigger.paramValue;
        string parameter =
            audioTrigger.parameterName;
        AudioTrigger.Snap snap =
            audioTrigger.
                snapshots;
        AudioTrigger.Dialogue dialogue =
            audioTrigger.dialogue;

        // The trigger values are copied into locals above so each branch reads them without going
        // back to audioTrigger.
        switch (audioTrigger.behaviour)
        {
            // Ignore never touches audio. It logs only when exactly one of music, sfx or snapshot
            // is set; dialogue is not considered here, and two or more set values log nothing.
            case AudioTrigger.Behaviour.Ignore:
                if (music !=
                    AudioTrigger.Music.None &&
                    sfx ==
                    AudioTrigger.Sfx.None &&
                    snap == AudioTrigger.Snap.None)
                {
                    Debug.Log(this
                            .gameObject
                        + "<color=orange> has no 'BEHAVIOUR' for </color>"
                        + music + " <color=orange> using "
                        + trigger +
                        " Trigger</color>");
                }

                if (music ==
                    AudioTrigger.Music.None &&
                    sfx !=
                    AudioTrigger.Sfx.None &&
                    snap == AudioTrigger.Snap.None)
                {
                    Debug.Log(this
                            .gameObject
                        + "<color=orange> has no 'BEHAVIOUR' for </color>"
                        + sfx + " <color=orange> using "
                        + trigger +
                        " Trigger</color>");
                }

                if (music ==
                    AudioTrigger.Music.None &&
                    sfx ==
                    AudioTrigger.Sfx.None &&
                    snap != AudioTrigger.Snap.None)
                {
                    Debug.Log(this
                            .gameObject
                        + "<color=orange> has no 'BEHAVIOUR' for </color>"
                        + snap + " <color=orange> using "
                        + trigger +
                        " Trigger</color>");
                }

                break;

            // Play resolves eventEmitter from music, then snapshot, then dialogue. A later
            // non-None category overwrites an earlier one, while the sfx switch fires its sound
            // directly.
            case AudioTrigger.Behaviour.Play:
                switch (music)
                {
                    case AudioTrigger.Music
                        .MusicEnding:
                        eventEmitter =
                            musicEndingEmitter;
                        break;
                    case AudioTrigger.Music
                        .MusicIndoor:
                        eventEmitter =
                            musicIndoorEmitter;
                        break;
                    case AudioTrigger.Music
                        .MusicBattle:
                        eventEmitter =
                            musicBattleEmitter;
                        break;
                    case AudioTrigger.Music
                        .MusicOutdoor:
                        eventEmitter =
                            musicOutdoorEmitter;
                        break;
                    case AudioTrigger.Music
                        .AmbOutdoor:
                        eventEmitter =
                            ambOutdoorEmitter;
                        break;
                    case AudioTrigger.Music
                        .AmbIndoor:
                        eventEmitter =
                            ambIndoorEmitter;
                        break;
                    case AudioTrigger.Music.None:
                        break;
                }

                // Each sound effect plays here, before the null check and the exactly-one tests
                // below, so it sounds even when the rest of the call returns early or matches no
                // branch.
                switch (sfx)
                {
                    // The 3D outdoor ambience is a persistent emitter, not a one-shot; Play starts
                    // it at that emitter's own position.
                    case AudioTrigger.Sfx
                        .SfxAmbOutdoor3D:
                        sfxAmbOutdoor3D.Play();
                        break;

                    case AudioTrigger.Sfx
                        .SfxActivateCrystal:
                        PlaySfxActivateCrystal(
                            audioTrigger
                                .sFXGameObjectRef);

                        break;

                    case AudioTrigger.Sfx
                        .SfxBats:
                        PlaySfxBats(
                            audioTrigger
                                .sFXGameObjectRef);
                        break;

                    case AudioTrigger.Sfx
                        .SfxDig:
                        PlaySfxDig(
                            audioTrigger
                                .sFXGameObjectRef);
                        break;

                    case AudioTrigger.Sfx
                        .SfxDragStoneOS:
                        PlaySfxDragStoneOS(
                            audioTrigger
                                .sFXGameObjectRef);
                        break;

                    case AudioTrigger.Sfx
                        .SfxEndRound:
                        PlaySfxEndRound();
                        break;

                    case AudioTrigger.Sfx
                        .SfxGhost:
                        PlaySfxGhost(
                            audioTrigger
                                .sFXGameObjectRef);
                        break;

                    case AudioTrigger.Sfx
                        .SfxLiftCard:
                        PlaySfxLiftCard();
                        break;

                    case AudioTrigger.Sfx
                        .SfxPlaceCard:
                        PlaySfxPlaceCard();
                        break;

                    case AudioTrigger.Sfx
                        .SfxJournal:
                        PlaySfxJournal(
                            audioTrigger
                                .sFXGameObjectRef);
                        break;

                    case AudioTrigger.Sfx
                        .SfxReceiveDamage:
                        PlaySfxReceiveDamage(
                            audioTrigger
                                .sFXGameObjectRef);
                        break;

                    case AudioTrigger.Sfx
                        .SfxOpenGate:
                        PlaySfxOpenGate(
                            audioTrigger
                                .sFXGameObjectRef);

                        break;


                    case AudioTrigger.Sfx
                        .SfxDealDamage:
                        PlaySfxDealDamage();
                        break;

                    case AudioTrigger.Sfx
                        .SfxPoisoned:
                        PlaySfxPoisoned(
                            audioTrigger
                                .sFXGameObjectRef);
                        break;

                    case AudioTrigger.Sfx
                        .SfxHealthPickup:
                        PlaySfxHealthPickup(
                            audioTrigger
                                .sFXGameObjectRef);
                        break;

                    case AudioTrigger.Sfx
                        .SfxSpectralSabre:
                        PlaySfxSpectralSabre();
                        break;

                    case AudioTrigger.Sfx
                        .SfxStones:
                        PlaySfxStones(
                            audioTrigger
                                .sFXGameObjectRef);

                        break;

                    case AudioTrigger.Sfx
                        .SfxAttack:
                        PlaySfxAttack();

                        break;

                    case AudioTrigger.Sfx
                        .SfxSwitchCard:
                        PlaySfxSwitchCard(
                            audioTrigger
                                .sFXGameObjectRef);

                        break;

                    case AudioTrigger.Sfx
                        .SfxUseCard:
                        PlaySfxUseCard();

                        break;

                    case AudioTrigger.Sfx
                        .SfxUseCardPassive:
                        PlaySfxUseCardPassive();

                        break;

                    case AudioTrigger.Sfx
                        .SfxShield:
                        PlaySfxShield();

                        break;

                    case AudioTrigger.Sfx.None:
                        break;
                }

                // A snapshot choice replaces any music emitter picked above.
                switch (snap)
                {
                    case AudioTrigger.Snap
                        .SnapPause:
                        eventEmitter =
                            snapPauseEmitter;
                        break;
                    case AudioTrigger.Snap
                        .SnapBattle:
                        eventEmitter =
                            snapBattleEmitter;
                        break;
                    case AudioTrigger.Snap.None:
                        break;
                }

                // A dialogue choice replaces both music and snapshot picks.
                switch (dialogue)
                {
                    case AudioTrigger.Dialogue
                        .Vision1:
                        eventEmitter =
                            dialogueVision1Emitter;
                        break;
                    case AudioTrigger.Dialogue
                        .Vision2:
                        eventEmitter =
                            dialogueVision2Emitter;
                        break;
                    case AudioTrigger.Dialogue
                        .Vision3:
                        eventEmitter =
                            dialogueVision3Emitter;
                        break;
                    case AudioTrigger.Dialogue.None:
                        break;
                    case AudioTrigger.Dialogue
                        .Intro:
                        eventEmitter =
                            voiceIntroEmitter;
                        break;
                }

                // Because eventEmitter is a field, this test also passes when it still holds an
                // emitter from an earlier call. A sfx-only trigger returns here only if no emitter
                // has ever been chosen, after its sound has already played.
                if (eventEmitter == null)
                {
                    Debug.LogWarning(
                        "EventEmitter is null.",
                        this);
                    return;
                }

                // The exactly-one rule: music plays only when sfx, snapshot and dialogue are all
                // None. Example: music MusicIndoor with snap SnapPause leaves eventEmitter on the
                // pause snapshot, no branch matches, and nothing plays.
                if (music !=
                    AudioTrigger.Music.None &&
                    sfx ==
                    AudioTrigger.Sfx.None &&
                    snap == AudioTrigger.Snap.None &&
                    dialogue ==
                    AudioTrigger
                        .Dialogue.None)
                {
                    eventEmitter.Play();
                    Debug.Log(audioTrigger
                        + "<color=lime> 'PLAYS' </color>"
                        + music + "<color=lime> using </color>"
                        + trigger + "<color=lime> Trigger</color>");
                }

                // Sfx-only: the sound was already fired in the switch above, so this branch only
                // logs.
                if (music ==
                    AudioTrigger.Music.None &&
                    sfx !=
                    AudioTrigger.Sfx.None &&
                    snap == AudioTrigger.Snap.None &&
                    dialogue ==
                    AudioTrigger
                        .Dialogue.None)
                {
                    Debug.Log(audioTrigger
                        + "<color=lime> 'PLAYS' </color>"
                        + sfx + "<color=lime> using </color>"
                        + trigger + "<color=lime> Trigger</color>" );
                }

                if (music ==
                    AudioTrigger.Music.None &&
                    sfx ==
                    AudioTrigger.Sfx.None &&
                    snap != AudioTrigger.Snap.None &&
                    dialogue ==
                    AudioTrigger
                        .Dialogue.None)
                {
                    eventEmitter.Play();
                    Debug.Log(audioTrigger
                        + "<color=lime> 'PLAYS' </color>"
                        + snap + "<color=lime> using </color>"
                        + trigger + "<color=lime> Trigger</color>");
                }

                if (music ==
                    AudioTrigger.Music.None &&
                    sfx ==
                    AudioTrigger.Sfx.None &&
                    snap == AudioTrigger.Snap.None &&
                    dialogue !=
                    AudioTrigger.Dialogue
                        .None)
                {
                    eventEmitter.Play();
                    Debug.Log(audioTrigger
                        + "<color=lime> 'PLAYS' </color>"
                        + dialogue + "<color=lime> using </color>"
                        + trigger + "<color=lime> Trigger</color>");
                }

                break;

            // Stop chooses emitters the same way as Play for music, snapshots and dialogue.
            case AudioTrigger.Behaviour.Stop:
                switch (music)
                {
                    case AudioTrigger.Music
                        .MusicEnding:
                        eventEmitter =
                            musicEndingEmitter;
                        break;
                    case AudioTrigger.Music
                        .MusicIndoor:
                        eventEmitter =
                            musicIndoorEmitter;
                        break;
                    case AudioTrigger.Music
                        .MusicBattle:
                        eventEmitter =
                            musicBattleEmitter;
                        break;
                    case AudioTrigger.Music
                        .MusicOutdoor:
                        eventEmitter =
                            musicOutdoorEmitter;
                        break;
                    case AudioTrigger.Music
                        .AmbOutdoor:
                        eventEmitter =
                            ambOutdoorEmitter;
                        break;
                    case AudioTrigger.Music
                        .AmbIndoor:
                        eventEmitter =
                            ambIndoorEmitter;
                        break;
                    case AudioTrigger.Music.None:
                        break;
                }

                switch (snap)
                {
                    case AudioTrigger.Snap
                        .SnapPause:
                        eventEmitter =
                            snapPauseEmitter;
                        break;
                    case AudioTrigger.Snap
                        .SnapBattle:
                        eventEmitter =
                            snapBattleEmitter;
                        break;
                    case AudioTrigger.Snap.None:
                        break;
                }

                switch (dialogue)
                {
                    case AudioTrigger.Dialogue
                        .Vision1:
                        eventEmitter =
                            dialogueVision1Emitter;
                        break;
                    case AudioTrigger.Dialogue
                        .Vision2:
                        eventEmitter =
                            dialogueVision2Emitter;
                        break;
                    case AudioTrigger.Dialogue
                        .Vision3:
                        eventEmitter =
                            dialogueVision3Emitter;
                        break;
                    case AudioTrigger.Dialogue
                        .Intro:
                        eventEmitter =
                            voiceIntroEmitter;
                        break;
                }

                // Stop uses the same exactly-one rule as Play. Music is the only category that
                // checks eventEmitter for null before stopping it.
                if (music !=
                    AudioTrigger.Music.None &&
                    sfx ==
                    AudioTrigger.Sfx.None &&
                    snap == AudioTrigger.Snap.None &&
                    dialogue ==
                    AudioTrigger
                        .Dialogue.None)
                {
                    if (eventEmitter != null)
                    {
                        eventEmitter.Stop();
                    }

                    Debug.Log(audioTrigger
                        + "<color=pink> 'STOPS' </color>"
                        + music + "<color=pink> using </color>"
                        + trigger + "<color=pink> Trigger</color>");
                }

                // One-shots keep no handle, so a sfx-only Stop can only log.
                if (music ==
                    AudioTrigger.Music.None &&
                    sfx !=
                    AudioTrigger.Sfx.None &&
                    snap == AudioTrigger.Snap.None &&
                    dialogue ==
                    AudioTrigger
                        .Dialogue.None)
                {
                    Debug.Log(audioTrigger +
                        "<color=red> can't stop sound-effects</color>");
                }

                // Snapshot-only: stops whichever emitter the snapshot switch chose, releasing that
                // snapshot from the mix.
                if (music ==
                    AudioTrigger.Music.None &&
                    sfx ==
                    AudioTrigger.Sfx.None &&
                    snap != AudioTrigger.Snap.None &&
                    dialogue ==
                    AudioTrigger
                        .Dialogue.None)
                {
                    eventEmitter.Stop();
                    Debug.Log(audioTrigger
                        + "<color=pink> 'STOPS' </color>"
                        + snap + "<color=pink> using </color>"
                        + trigger + "<color=pink> Trigger</color>");
                }

                // Dialogue-only: stops the chosen dialogue or intro emitter. The log text reuses
                // the Play wording.
                if (music ==
                    AudioTrigger.Music.None &&
                    sfx ==
                    AudioTrigger.Sfx.None &&
                    snap == AudioTrigger.Snap.None &&
                    dialogue !=
                    AudioTrigger.Dialogue.None)
                {
                    eventEmitter.Stop();
                    Debug.Log(audioTrigger
                        + "<color=lime> 'PLAYS' </color>"
                        + dialogue + "<color=lime> using </color>"
                        + trigger + "<color=lime> Trigger</color>");
                }

                break;

            // SetParameter works only on music emitters. parameterName and paramValue from the
            // trigger are sent unchanged. With Music.None only the message is logged.
            case AudioTrigger.Behaviour
                .SetParameter:
                switch (music)
                {
                    // This case only logs. The guard below then skips SetParameter because music
                    // is None.
                    case AudioTrigger
                        .Music.None:
                        Debug.Log(this
                                .gameObject
                            + "<color=red> has </color>'SET PARAMETER'<color=red> but no music input</color>");
                        break;
                    case AudioTrigger.Music
                        .MusicEnding:
                        eventEmitter =
                            musicEndingEmitter;
                        break;
                    case AudioTrigger.Music
                        .MusicIndoor:
                        eventEmitter =
                            musicIndoorEmitter;
                        break;
                    case AudioTrigger.Music
                        .MusicBattle:
                        eventEmitter =
                            musicBattleEmitter;
                        break;
                    case AudioTrigger.Music
                        .MusicOutdoor:
                        eventEmitter =
                            musicOutdoorEmitter;
                        break;
                    case AudioTrigger.Music
                        .AmbOutdoor:
                        eventEmitter =
                            ambOutdoorEmitter;
                        break;
                    case AudioTrigger.Music
                        .AmbIndoor:
                        eventEmitter =
                            ambIndoorEmitter;
                        break;
                }

                // Example: music AmbIndoor with parameterName "Volume" and paramValue 0.5 sends
                // Volume = 0.5 to the indoor ambience emitter.
                if (music != AudioTrigger.Music.None)
                {
                    eventEmitter.SetParameter(
                        parameter,
                        paramValue);
                }

                // Logged only when music is the sole category set. If a snapshot is also set, the
                // parameter is still applied above but nothing is logged.
                if (music !=
                    AudioTrigger.Music.None &&
                    sfx ==
                    AudioTrigger.Sfx.None &&
                    snap == AudioTrigger.Snap.None)
                {
                    Debug.Log(audioTrigger
                        + "<color=cyan> 'SETS PARAMETER' </color>"
                        + parameter + "<color=cyan> to </color>"
                        + paramValue + "<color=cyan> for </color>"
                        + music + "<color=cyan> using </color>"
                        + trigger +
                        "<color=cyan> Trigger</color>");
                }

                // With music None, nothing above reached SetParameter, so this and the snapshot
                // branch below only produce a log line.
                if (music ==
                    AudioTrigger.Music.None &&
                    sfx !=
                    AudioTrigger.Sfx.None &&
                    snap == AudioTrigger.Snap.None)
                {
                    Debug.Log(audioTrigger
                        + "<color=cyan> 'SETS PARAMETER' </color>"
                        + parameter + "<color=cyan> to </color>"
                        + paramValue + "<color=cyan> for </color>"
                        + sfx + "<color=cyan> using " + trigger
                        + "<color=cyan> Trigger</color>");
                }

                if (music ==
                    AudioTrigger.Music.None &&
                    sfx ==
                    AudioTrigger.Sfx.None &&
                    snap != AudioTrigger.Snap.None)
                {
                    Debug.Log(audioTrigger
                        + "<color=cyan> 'SETS PARAMETER' </color>"
                        + parameter + "<color=cyan> to </color>"
                        + paramValue + "<color=cyan> for </color>"
                        + snap + "<color=cyan> using " + trigger
                        + "<color=cyan> Trigger</color>");
                }

                break;
        }
    }

    #endregion
}
