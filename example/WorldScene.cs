/*
 * Builds the outdoor and indoor world scenes in code. Each builder first calls Common, which puts
 * audio, input, the player, the cameras, the dialogue system and the card game under the scene
 * root and builds the HUD as a separate root. Each builder then places interactables, audio
 * triggers and props, and finally activates the HUD and then the scene root. Interactables find
 * the scene's DialogueSystem by searching the root, so Common must run before any Speaker or
 * DigSite call.
 */
using System.IO;
using Cinemachine;
using Player;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

/// <summary>
/// The world scenes: the player, camera, dialogue, card game and the interactables around them.
/// </summary>
public static class WorldScene
{
    /// <summary>
    /// The layer of each interactable's trigger object; Common gives PlayerInteract the same
    /// number.
    /// </summary>
    public const int InteractableLayer = 6;
    /// <summary>
    /// Walls sit on this layer; Common turns it into the stencil hit mask 1 &lt;&lt; 7 = 128.
    /// </summary>
    public const int WallLayer = 7;

    public static void BuildOutdoor()
    {
        GameAssets assets = GameAssets.Current;
        GameObject root = Root("Outdoor");
        // Door index 3 labels the door Enter the ruins; this call comes first because the speakers
        // and dig sites below look up the DialogueSystem it creates.
        GameObject hud = Common(root.transform, "world.ink", 3);
        Transform t = root.transform;
        Tutorial(t);
        OutdoorAudio(t);

        Speaker("Elder", t, new Vector3(0, 0, 6), "elder", assets.Amulet);
        // Clearing isTrigger turns the gate's 1 x 2 x 1 interaction box into a solid collider, and
        // GateLock is handed that same collider together with the Ink tag gatecollider.
        InteractableSpeak gate = Speaker("Gate", t, new Vector3(8, 0, 0), "gate", null);
        gate.Automatic = true;
        gate.GetComponent<BoxCollider>().isTrigger = false;
        Obj("GateLock", t).Add<ActivatableBehaviourCollider>().Set("inkTag", "gatecollider").Set("collider", gate.GetComponent<BoxCollider>());

        InteractableDig fight = DigSite("FightSite", t, new Vector3(-6, 0, 0), "dig_fight", null);
        fight.leadsToFight = true;
        fight.enemyToFightPrefab = assets.TestEnemyPrefab;
        InteractableDig vision = DigSite("VisionSite", t, new Vector3(-6, 0, -4), "dig_vision", null);
        vision.leadsToVision = true;
        vision.visionCanvasPrefab = assets.VisionPrefab;
        DigSite("PlainSite", t, new Vector3(0, 0, -6), "dig_plain", assets.CardObjects["Strike"]);

        GameObject bridge = Obj3D("Bridge", t, new Vector3(0, 0, 10));
        bridge.Add<MeshRenderer>();
        // The same word is PageBridge's pageTag in Hud, so a bare Ink tag bridge, raised through
        // DialogueSystem.OnLineObjectActivate, also marks that journal page found in
        // Journal.FindPage.
        bridge.Add<ActivatableBehaviour>().Set("inkTag", "bridge").Set("ActivationEffect", 0);
        GameObject perch = Obj3D("Perch", t, new Vector3(2, 3, 8));
        GameObject crow = Obj3D("Crow", t, new Vector3(-2, 3, 8));
        // The crow moves towards the perch at speed 0.05 when the Ink tag crow fires CrowTag's
        // TagEvent, which calls MoveObjectTowards.
        MoveTowards mover = crow.Add<MoveTowards>();
        mover.param = new MoveTowards.MoveParams { objectToMove = crow, objectToMoveTowards = perch, moveSpeed = 0.05f };
        InkTagEvent crowTag = Obj("CrowTag", t).Add<InkTagEvent>().Set("inkTag", "crow");
        crowTag.TagEvent.AddPersistentListener(mover, nameof(MoveTowards.MoveObjectTowards));

        GameObject crystal = Obj3D("Crystal", t, new Vector3(4, 1, 4));
        Material glow = new Material { name = "CrystalGlow" };
        glow.SetColor("_EmissionColor", new Color(0.2f, 0.6f, 1f));
        crystal.Add<MeshRenderer>().material = glow;
        crystal.Add<Emission>();

        // The 6 x 6 x 1 wall at z 15 sits on WallLayer so it falls inside the player's
        // StencilManager hit mask; Obscurable holds a see-through stone material for it.
        GameObject wall = Obj3D("Wall", t, new Vector3(0, 2, 15), WallLayer);
        wall.Add<BoxCollider>().size = new Vector3(6, 6, 1);
        wall.Add<MeshRenderer>().material = new Material { name = "Stone" };
        wall.Add<Obscurable>().NewMat = new Material { name = "StoneSeeThrough" };
        hud.SetActive(true);
        root.SetActive(true);
    }

    public static void BuildIndoor()
    {
        GameAssets assets = GameAssets.Current;
        GameObject root = Root("Indoor");
        // Door index 2 is not 3, so this door reads Leave the ruins and loads scene 2.
        GameObject hud = Common(root.transform, "indoor.ink", 2);
        Transform t = root.transform;
        AudioManager audio = t.GetComponentInChildren<AudioManager>(true);
        // The three torch emitters and the rumble emitter are set to play when their objects
        // start.
        foreach (FMODUnity.StudioEventEmitter torch in new[] { audio.sfxTorch1, audio.sfxTorch2, audio.sfxTorch3, audio.sfxRumble })
        {
            torch.PlayEvent = FMODUnity.EmitterGameEvent.ObjectStart;
        }
        Trigger("MusicStart", t, AudioTrigger.Trigger.Start, AudioTrigger.Behaviour.Play).music = AudioTrigger.Music.MusicIndoor;
        Trigger("AmbienceStart", t, AudioTrigger.Trigger.Start, AudioTrigger.Behaviour.Play).music = AudioTrigger.Music.AmbIndoor;

        // Finishing the boss dig raises BossProgress(2) and the Ink tag awaken raises
        // BossProgress(1), so the tag marks the first stage and the dig the second.
        InteractableDig boss = DigSite("BossSite", t, new Vector3(0, 0, 6), "dig_boss", null);
        boss.leadsToFight = true;
        boss.isBossFight = true;
        boss.enemyToFightPrefab = assets.BossPrefab;
        boss.DoneDiggingEvent.AddPersistentListener(audio, nameof(AudioManager.BossProgress), 2);
        // Interactable puts the dig component on a child named BossSiteInteract, so parent is the
        // BossSite object itself; Distance refers to Player, the name and tag Common gives the
        // player.
        boss.transform.parent.gameObject.Add<Distance>().referenceName = "Player";
        InkTagEvent awaken = Obj("AwakenTag", t).Add<InkTagEvent>().Set("inkTag", "awaken");
        awaken.TagEvent.AddPersistentListener(audio, nameof(AudioManager.BossProgress), 1);
        hud.SetActive(true);
        root.SetActive(true);
    }

    /// <summary>The scene's audio triggers, on start and on entering and leaving volumes.</summary>
    private static void OutdoorAudio(Transform t)
    {
        Trigger("MusicStart", t, AudioTrigger.Trigger.Start, AudioTrigger.Behaviour.Play).music = AudioTrigger.Music.MusicOutdoor;
        Trigger("AmbienceStart", t, AudioTrigger.Trigger.Start, AudioTrigger.Behaviour.Play).music = AudioTrigger.Music.AmbOutdoor;
        // The cave mouth plays the bats effect from its own object on entry and is set to destroy
        // that object.
        AudioTrigger bats = Trigger("CaveMouth", t, AudioTrigger.Trigger.Enter, AudioTrigger.Behaviour.Play, new Vector3(12, 0, -8));
        bats.soundEffects = AudioTrigger.Sfx.SfxBats;
        bats.sFXGameObjectRef = bats.gameObject;
        bats.destroy = true;
        bats.destroyObject = bats.gameObject;
        // Arena and ArenaExit share the volume at (-12, 0, 10): entering plays the battle snapshot
        // and leaving the same box stops it.
        Trigger("Arena", t, AudioTrigger.Trigger.Enter, AudioTrigger.Behaviour.Play, new Vector3(-12, 0, 10)).snapshots = AudioTrigger.Snap.SnapBattle;
        Trigger("ArenaExit", t, AudioTrigger.Trigger.Exit, AudioTrigger.Behaviour.Stop, new Vector3(-12, 0, 10)).snapshots = AudioTrigger.Snap.SnapBattle;
        AudioTrigger calm = Trigger("Glade", t, AudioTrigger.Trigger.Enter, AudioTrigger.Behaviour.SetParameter, new Vector3(12, 0, 8));
        calm.music = AudioTrigger.Music.MusicOutdoor;
        calm.parameterName = "Intensity";
        calm.paramValue = 0.8f;
        Trigger("Whispers", t, AudioTrigger.Trigger.Enter, AudioTrigger.Behaviour.Play, new Vector3(0, 0, -12)).dialogue = AudioTrigger.Dialogue.Vision1;
        Obj3D("AmbOutdoor3DSource", t, new Vector3(-10, 0, -10)).Add<Distance2>().referenceName = "Player";
    }

    /// <summary>
    /// With no volume the trigger sits at the origin without a collider, which suits Start and
    /// KeyPress triggers; with one it gets a 4 x 4 x 4 trigger box there, so CaveMouth at (12, 0,
    /// -8) spans x 10 to 14 and z -10 to -6.
    /// </summary>
    private static AudioTrigger Trigger(string name, Transform parent, AudioTrigger.Trigger trigger, AudioTrigger.Behaviour behaviour, Vector3? volume = null)
    {
        GameObject go = Obj3D(name, parent, volume ?? Vector3.zero);
        if (volume != null)
        {
            BoxCollider box = go.Add<BoxCollider>();
            box.size = new Vector3(4, 4, 4);
            box.isTrigger = true;
        }
        AudioTrigger audioTrigger = go.Add<AudioTrigger>();
        audioTrigger.trigger = trigger;
        audioTrigger.behaviour = behaviour;
        return audioTrigger;
    }

    /// <summary>
    /// Builds one popup per text; popUps[i] holds the popup for texts[i], named TutorialPopup1 to
    /// TutorialPopup3, and the next, previous and skip buttons of each popup call the same
    /// TutorialManager.
    /// </summary>
    private static void Tutorial(Transform t)
    {
        GameObject canvas = Obj("TutorialCanvas", t);
        canvas.Add<Canvas>();
        TutorialManager tutorial = canvas.Add<TutorialManager>();
        string[] texts = { "Move with the arrow keys.", "Press E near a mound to dig.", "Win card battles to keep what you find." };
        tutorial.popUps = new GameObject[texts.Length];
        for (int i = 0; i < texts.Length; i++)
        {
            GameObject popup = Obj("TutorialPopup" + (i + 1), canvas.transform, 960, 540);
            Text("TutorialText", popup.transform, texts[i]);
            Btn("NextButton", popup.transform, tutorial, nameof(TutorialManager.NextPopup));
            Btn("PreviousButton", popup.transform, tutorial, nameof(TutorialManager.PrevPopup));
            Btn("SkipButton", popup.transform, tutorial, nameof(TutorialManager.SkipPopup));
            tutorial.popUps[i] = popup;
        }
    }

    /// <summary>
    /// What every world scene has: player, camera, input, dialogue, the card game, a door, and the
    /// HUD, a root of its own (inactive: activate it before the scene root).
    /// </summary>
    public static GameObject Common(Transform t, string storyFile, int doorTo)
    {
        GameAssets assets = GameAssets.Current;
        BattleScene.Audio(t);
        Obj("InputManager", t).Add<InputManager>();
        // Hud builds a root of its own rather than a child of t, which is why Common returns it.
        GameObject hud = Hud();
        AudioTrigger pauseSnapshot = Trigger("PauseSnapshot", t, AudioTrigger.Trigger.KeyPress, AudioTrigger.Behaviour.Play);
        pauseSnapshot.key = AudioTrigger.Key.Escape;
        pauseSnapshot.snapshots = AudioTrigger.Snap.SnapPause;
        GameObject doorCanvas = Obj("DoorCanvas", t);
        doorCanvas.Add<Canvas>();
        Button door = Btn("DoorButton", doorCanvas.transform, null, null, 100, 1000);
        // doorTo is both the fixed argument of LoadSceneIndex and the label switch: 3 gives Enter
        // the ruins, any other value Leave the ruins.
        door.onClick.AddPersistentListener(door.gameObject.Add<SceneIndexLoader>(), nameof(SceneIndexLoader.LoadSceneIndex), doorTo);
        Text("DoorText", door.transform, doorTo == 3 ? "Enter the ruins" : "Leave the ruins");

        GameObject player = Obj3D("Player", t, Vector3.zero);
        // Distance and Distance2 refer to this object through the reference name Player.
        player.tag = "Player";
        player.Add<BoxCollider>().size = new Vector3(1, 2, 1);
        var agent = player.Add<UnityEngine.AI.NavMeshAgent>();
        var animator = player.Add<Animator>();
        player.Add<PlayerAnimParamManager>().playerAnimator = animator;
        // The 2.5 radius trigger sphere is the reach for interacting; PlayerInteract is given the
        // same layer that Interactable puts on each interaction object.
        GameObject range = Obj("InteractRange", player.transform);
        SphereCollider sphere = range.Add<SphereCollider>();
        sphere.radius = 2.5f;
        sphere.isTrigger = true;
        PlayerInteract interact = range.Add<PlayerInteract>();
        interact.interactCollider = sphere;
        interact.InteractableLayer = InteractableLayer;
        // Shovel and SpeechBubble are paired with the Dig and Speak interaction types; the list
        // goes into PlayerInteract's private toggles field through Set.
        var toggles = new System.Collections.Generic.List<PlayerInteract.ToggleableObject>
        {
            new PlayerInteract.ToggleableObject { tObject = Obj("Shovel", player.transform, 0, 0, false), interactionType = PlayerInteract.interactionType.Dig },
            new PlayerInteract.ToggleableObject { tObject = Obj("SpeechBubble", player.transform, 0, 0, false), interactionType = PlayerInteract.interactionType.Speak }
        };
        interact.Set("toggles", toggles);
        GameObject mask = Obj("StencilMask", player.transform);
        StencilManager stencil = player.Add<StencilManager>();
        stencil.StencilMaskObject = mask;
        // Only colliders on WallLayer count for the cutout (1 << 7 = 128); the cutout resizes over
        // 0.5 seconds up to a size of 4.
        stencil.HitDetectionMask = 1 << WallLayer;
        stencil.CutoutResizeDuration = 0.5f;
        stencil.CutoutMaxSize = 4;

        // The exploration camera sits at (0, 8, -8) pitched down 45 degrees, and its follow offset
        // repeats that position, so with the player at the origin it already stands where it would
        // follow.
        GameObject exploration = Obj3D("ExplorationCam", t, new Vector3(0, 8, -8));
        exploration.transform.rotation = Quaternion.Euler(45, 0, 0);
        CinemachineVirtualCamera vcam = exploration.Add<CinemachineVirtualCamera>();
        vcam.Follow = player.transform;
        vcam.FollowOffset = new Vector3(0, 8, -8);
        GameObject mainCamera = Obj3D("Main Camera", t, new Vector3(0, 8, -8));
        mainCamera.tag = "MainCamera";
        mainCamera.Add<Camera>();
        mainCamera.Add<CinemachineBrain>();
        CamManager camManager = mainCamera.Add<CamManager>();
        camManager.playerTrans = player.transform;
        PlayerMovement movement = player.Add<PlayerMovement>();
        movement.ExplorationCam = exploration;
        movement.playerAgent = agent;
        // DisableOnPause lists this same Walking parameter in its SaveAnimParams.
        movement.MoveAnimParamName = "Walking";
        player.Add<DisableOnPause>().SaveAnimParams.Add("Walking");

        GameObject dialogueCanvas = Obj("DialogueCanvas", t);
        dialogueCanvas.Add<Canvas>();
        GameObject panel = Img("DialoguePanel", dialogueCanvas.transform, Sprite("dialogue box"), 960, 200).gameObject;
        GameObject line = Obj("Line", panel.transform);
        line.Add<TMPro.TextMeshProUGUI>();
        line.Add<AudioSource>();
        // The typewriter types into the Line object's TextMeshPro text at 30 characters a second,
        // and each typed character calls DialogueVocal.Play, whose one clip is named blip.
        TypewriterEffect typewriter = line.Add<TypewriterEffect>().Set("textBox", line.GetComponent<TMPro.TextMeshProUGUI>());
        typewriter.charactersPerSecond = 30;
        line.Add<TypewriterSpeedTag>();
        DialogueVocal vocal = line.Add<DialogueVocal>();
        vocal.clips = new[] { new AudioClip { name = "blip" } };
        ((CharUnityEvent)typewriter.Get("onCharacterTyped")).AddPersistentListener(vocal, nameof(DialogueVocal.Play));
        GameObject dialogueObject = Obj("DialogueSystem", t);
        // The story file is read at build time from the running program's directory; the strings
        // given to Set name DialogueSystem's private serialized fields, which its Awake reads.
        DialogueSystem dialogue = dialogueObject.Add<DialogueSystem>()
            .Set("inkStory", new TextAsset(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, storyFile))))
            .Set("dialoguePanel", panel)
            .Set("typewriter", typewriter);
        // The continue button at (300, -50) under the panel calls the same ContinueDialogue that
        // the interact key reaches through DialogueSystem.Update.
        Btn("ContinueButton", panel.transform, dialogue, nameof(DialogueSystem.ContinueDialogue), 300, -50);

        // The transition manager gets the card game object and the tag OverworldUI, which Hud puts
        // on its root.
        GameObject cardGame = BattleScene.CardGame(t, true);
        GameTransitionManager transition = Obj("GameTransitionManager", t).Add<GameTransitionManager>();
        transition.CardGameObject = cardGame;
        transition.OverworldUITag = "OverworldUI";
        return hud;
    }

    /// <summary>The overworld UI, kept from the first world scene on by DontDestroyUI.</summary>
    private static GameObject Hud()
    {
        GameAssets assets = GameAssets.Current;
        GameObject hud = Root("OverworldUI");
        hud.tag = "OverworldUI";
        hud.Add<DontDestroyUI>();
        hud.Add<Canvas>();
        Transform t = hud.transform;
        Text("Hint", t, "Walk with the arrows, E to interact");
        Img("QuestMarker", t, Sprite("quest marker"), 1800, 1000).gameObject.Add<FloatyFloat>();

        HealthbarUpdater health = Bar("PlayerHealth", t, 200, 1000).gameObject.Add<HealthbarUpdater>();
        health.healthbarText = Text("PlayerHealthText", health.transform);
        health.playerHealth = assets.PlayerHealth;

        GameObject itemGet = Obj("ItemGet", t, 960, 800);
        ItemGet popup = itemGet.Add<ItemGet>();
        popup.ItemGetAnimator = itemGet.Add<Animator>();
        popup.AnimationStateName = "ItemGetPopup";
        popup.ItemImage = Img("ItemImage", itemGet.transform);
        popup.ItemName = Text("ItemName", itemGet.transform);

        Img("InventoryCard", t, assets.CardObjects["Strike"].frontImage, 1700, 100).gameObject.Add<UIHoverEventManager>().cardObj = assets.CardObjects["Strike"];

        GameObject journalPanel = Img("JournalPanel", t, Sprite("journal"), 960, 540, false).gameObject;
        SFXOpenClose openClose = journalPanel.Add<SFXOpenClose>();
        openClose.shouldPlaySFX = true;
        openClose.EnabledSFX = Event("event:/SFX/JournalOpen");
        openClose.DisabledSFX = Event("event:/SFX/JournalClose");
        Button journalButton = Btn("JournalButton", t, null, null, 1800, 900);
        // The journal button opens the panel with SetActive(true) and then plays a click;
        // CloseJournal inside the panel calls SetActive(false).
        journalButton.onClick.AddPersistentListener(journalPanel, nameof(GameObject.SetActive), true);
        ButtonSfx click = journalButton.gameObject.Add<ButtonSfx>();
        click.reference = Event("event:/SFX/Click");
        journalButton.onClick.AddPersistentListener(click, nameof(ButtonSfx.PlayButtonSfx));
        Btn("CloseJournal", journalPanel.transform, null, null, 400, 400).onClick.AddPersistentListener(journalPanel, nameof(GameObject.SetActive), false);
        var pages = new System.Collections.Generic.List<JournalPage>();
        // Only PageMap starts found; each other page, whose text reads Journal: plus its tag, is
        // found later through Journal.FindPage by its lowercase tag.
        foreach ((string page, string tag, bool found) in new[] { ("PageMap", "map", true), ("PageAmulet", "amulet", false), ("PageBridge", "bridge", false), ("PageStrike", "strike", false) })
        {
            pages.Add(new JournalPage { pageObject = Text(page, journalPanel.transform, "Journal: " + tag).gameObject, pageTag = tag, isFound = found });
        }
        hud.Add<Journal>().Set("pages", pages);

        PauseUI pause = hud.Add<PauseUI>();
        GameObject pauseMenu = Img("PauseMenu", t, Sprite("pause menu"), 960, 540, false).gameObject;
        pause.Set("pauseMenu", pauseMenu);
        // Resume calls TogglePause; the quit button first calls QuitGameToMainMenu, which loads
        // scene 0, and then DestroyUI on the HUD's DontDestroyUI.
        Btn("ResumeButton", pauseMenu.transform, pause, nameof(PauseUI.TogglePause));
        Button quit = Btn("QuitToMenuButton", pauseMenu.transform, pause, nameof(PauseUI.QuitGameToMainMenu));
        quit.onClick.AddPersistentListener(hud.GetComponent<DontDestroyUI>(), nameof(DontDestroyUI.DestroyUI));
        return hud;
    }

    /// <summary>
    /// Builds a site with a renderer and a child on InteractableLayer with a 1 x 2 x 1 trigger box,
    /// the T component, a Press E popup and an inactive close-up camera. The DialogueSystem is
    /// searched for under parent, so parent must be the scene root after Common has run; knot
    /// becomes StartDialogue's fixed argument.
    /// </summary>
    private static T Interactable<T>(string name, Transform parent, Vector3 position, string knot, ScriptableObject item) where T : Interactable
    {
        GameAssets assets = GameAssets.Current;
        GameObject site = Obj3D(name, parent, position);
        site.Add<MeshRenderer>();
        GameObject go = Obj(name + "Interact", site.transform);
        go.layer = InteractableLayer;
        BoxCollider box = go.Add<BoxCollider>();
        box.size = new Vector3(1, 2, 1);
        box.isTrigger = true;
        T interactable = go.Add<T>();
        GameObject popup = Obj("Popup", go.transform, 0, 0, false);
        popup.Add<Canvas>();
        popup.Add<WorldDynamicUI>();
        Text("PopupText", popup.transform, "Press E");
        // The close-up camera gets position + (0, 2, -3), which is (0, 2, 3) for the Elder, and
        // its priority 20 outranks the exploration camera's Cinemachine default of 10 while it is
        // active.
        GameObject cam = Obj3D(name + "Cam", site.transform, position + new Vector3(0, 2, -3));
        cam.SetActive(false);
        cam.Add<CinemachineVirtualCamera>().Priority = 20;
        interactable.InteractionPopupObject = popup;
        interactable.InteractionCamObject = cam;
        interactable.CamTransitionBlend = new CinemachineBlendDefinition(1);
        interactable.interactSfx = Event("event:/SFX/Interact");
        interactable.itemToFind = item;
        interactable.Inventory = assets.Inventory;
        interactable.InteractionEvent.AddPersistentListener(parent.GetComponentInChildren<DialogueSystem>(true), nameof(DialogueSystem.StartDialogue), knot);
        return interactable;
    }

    public static InteractableSpeak Speaker(string name, Transform parent, Vector3 position, string knot, ScriptableObject item)
    {
        InteractableSpeak speaker = Interactable<InteractableSpeak>(name, parent, position, knot, item);
        speaker.InteractionAnimParamName = "Talking";
        return speaker;
    }

    /// <summary>
    /// Dig sites use Kneeling as the interaction parameter and Digging as the second one; DirtBurst
    /// is switched on when digging is done, and its TimedSelfDestruct time of 0.5 matches
    /// diggingEffectDuration.
    /// </summary>
    public static InteractableDig DigSite(string name, Transform parent, Vector3 position, string knot, ScriptableObject item)
    {
        GameAssets assets = GameAssets.Current;
        InteractableDig dig = Interactable<InteractableDig>(name, parent, position, knot, item);
        dig.InteractionAnimParamName = "Kneeling";
        dig.SecondDigAnimParamName = "Digging";
        dig.diggingDuration = 1;
        dig.diggingEffectDuration = 0.5f;
        dig.enemyRefScriptable = assets.EnemyRef;
        dig.hasBeenDugObject = assets.DugHolePrefab;
        GameObject dirt = Obj("DirtBurst", dig.transform, 0, 0, false);
        dirt.Add<TimedSelfDestruct>().Set("time", 0.5f);
        dig.DoneDiggingEvent.AddPersistentListener(dirt, nameof(GameObject.SetActive), true);
        return dig;
    }
}
