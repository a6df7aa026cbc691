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
    public const int InteractableLayer = 6;
    public const int WallLayer = 7;

    public static void BuildOutdoor()
    {
        GameAssets assets = GameAssets.Current;
        GameObject root = Root("Outdoor");
        Common(root.transform, "world.ink");
        Transform t = root.transform;

        Speaker("Elder", t, new Vector3(0, 0, 6), "elder", assets.Amulet);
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
        bridge.Add<ActivatableBehaviour>().Set("inkTag", "bridge").Set("ActivationEffect", 0);
        GameObject perch = Obj3D("Perch", t, new Vector3(2, 3, 8));
        GameObject crow = Obj3D("Crow", t, new Vector3(-2, 3, 8));
        MoveTowards mover = crow.Add<MoveTowards>();
        mover.param = new MoveTowards.MoveParams { objectToMove = crow, objectToMoveTowards = perch, moveSpeed = 0.05f };
        InkTagEvent crowTag = Obj("CrowTag", t).Add<InkTagEvent>().Set("inkTag", "crow");
        crowTag.TagEvent.AddPersistentListener(mover, nameof(MoveTowards.MoveObjectTowards));

        GameObject crystal = Obj3D("Crystal", t, new Vector3(4, 1, 4));
        Material glow = new Material { name = "CrystalGlow" };
        glow.SetColor("_EmissionColor", new Color(0.2f, 0.6f, 1f));
        crystal.Add<MeshRenderer>().material = glow;
        crystal.Add<Emission>();

        GameObject wall = Obj3D("Wall", t, new Vector3(0, 2, 15), WallLayer);
        wall.Add<BoxCollider>().size = new Vector3(6, 6, 1);
        wall.Add<MeshRenderer>().material = new Material { name = "Stone" };
        wall.Add<Obscurable>().NewMat = new Material { name = "StoneSeeThrough" };
        root.SetActive(true);
    }

    /// <summary>What every world scene has: player, camera, input, HUD, dialogue and the card game.</summary>
    public static void Common(Transform t, string storyFile)
    {
        GameAssets assets = GameAssets.Current;
        BattleScene.Audio(t);
        Obj("InputManager", t).Add<InputManager>();

        GameObject hud = Obj("OverworldUI", t);
        hud.tag = "OverworldUI";
        hud.Add<Canvas>();
        Text("Hint", hud.transform, "Walk with the arrows, E to interact");
        Img("QuestMarker", hud.transform, Sprite("quest marker"), 1800, 1000).gameObject.Add<FloatyFloat>();

        GameObject player = Obj3D("Player", t, Vector3.zero);
        player.tag = "Player";
        player.Add<BoxCollider>().size = new Vector3(1, 2, 1);
        var agent = player.Add<UnityEngine.AI.NavMeshAgent>();
        var animator = player.Add<Animator>();
        player.Add<PlayerAnimParamManager>().playerAnimator = animator;
        GameObject range = Obj("InteractRange", player.transform);
        SphereCollider sphere = range.Add<SphereCollider>();
        sphere.radius = 2.5f;
        sphere.isTrigger = true;
        PlayerInteract interact = range.Add<PlayerInteract>();
        interact.interactCollider = sphere;
        interact.InteractableLayer = InteractableLayer;
        var toggles = new System.Collections.Generic.List<PlayerInteract.ToggleableObject>
        {
            new PlayerInteract.ToggleableObject { tObject = Obj("Shovel", player.transform, 0, 0, false), interactionType = PlayerInteract.interactionType.Dig },
            new PlayerInteract.ToggleableObject { tObject = Obj("SpeechBubble", player.transform, 0, 0, false), interactionType = PlayerInteract.interactionType.Speak }
        };
        interact.Set("toggles", toggles);
        GameObject mask = Obj("StencilMask", player.transform);
        StencilManager stencil = player.Add<StencilManager>();
        stencil.StencilMaskObject = mask;
        stencil.HitDetectionMask = 1 << WallLayer;
        stencil.CutoutResizeDuration = 0.5f;
        stencil.CutoutMaxSize = 4;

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
        movement.MoveAnimParamName = "Walking";

        GameObject dialogueCanvas = Obj("DialogueCanvas", t);
        dialogueCanvas.Add<Canvas>();
        GameObject panel = Img("DialoguePanel", dialogueCanvas.transform, Sprite("dialogue box"), 960, 200).gameObject;
        GameObject line = Obj("Line", panel.transform);
        line.Add<TMPro.TextMeshProUGUI>();
        line.Add<AudioSource>();
        TypewriterEffect typewriter = line.Add<TypewriterEffect>().Set("textBox", line.GetComponent<TMPro.TextMeshProUGUI>());
        typewriter.charactersPerSecond = 30;
        line.Add<TypewriterSpeedTag>();
        DialogueVocal vocal = line.Add<DialogueVocal>();
        vocal.clips = new[] { new AudioClip { name = "blip" } };
        ((CharUnityEvent)typewriter.Get("onCharacterTyped")).AddPersistentListener(vocal, nameof(DialogueVocal.Play));
        GameObject dialogueObject = Obj("DialogueSystem", t);
        DialogueSystem dialogue = dialogueObject.Add<DialogueSystem>()
            .Set("inkStory", new TextAsset(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, storyFile))))
            .Set("dialoguePanel", panel)
            .Set("typewriter", typewriter);
        Btn("ContinueButton", panel.transform, dialogue, nameof(DialogueSystem.ContinueDialogue), 300, -50);

        GameObject cardGame = BattleScene.CardGame(t, true);
        GameTransitionManager transition = Obj("GameTransitionManager", t).Add<GameTransitionManager>();
        transition.CardGameObject = cardGame;
        transition.OverworldUITag = "OverworldUI";
    }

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
