/*
 * Builds scene hierarchies in code with the Kit helpers and the shared GameAssets: a test battle
 * root, a card-game canvas, a player model and an audio manager whose emitters and events are
 * filled by name. Build puts these under one inactive root, wires a TestGame to the card game and
 * its CombatManager, and only then activates the root. CardGame and Audio are public so other
 * builders can reuse them. CardGame creates its managers after every object they reference, and it
 * hands them those objects and asset references through chained Set calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

/// <summary>
/// The card-game test scene, and the parts of it that the world scenes share: the card game and
/// the audio manager.
/// </summary>
public static class BattleScene
{
    /// <summary>
    /// Reads GameAssets.Current, so GameAssets.Load must have run first, as Host.Boot does before
    /// it registers this builder.
    /// </summary>
    public static void Build()
    {
        GameAssets assets = GameAssets.Current;
        GameObject root = Root("Battle");
        Audio(root.transform);
        PlayerModel(root.transform);
        // Passing false for useEnemySo gives the CombatManager that value, while TestGame below
        // also receives a TestEnemyPrefab of its own.
        GameObject cardGame = CardGame(root.transform, false);
        // The lookup includes inactive objects, because CardGame creates its canvas object
        // inactive and the root is still inactive; without that flag the CombatManager would not
        // be found.
        Obj("TestGame", root.transform).Add<TestGame>()
            .Set("game", cardGame)
            .Set("combatManager", cardGame.GetComponentInChildren<CombatManager>(true))
            .Set("enemyPrefab", assets.TestEnemyPrefab);
        // Activating the root last means the children only become active once every reference
        // above has been set.
        root.SetActive(true);
    }

    /// <summary>The player's model in the world; the card game sets "Dead" on it after a loss.</summary>
    public static GameObject PlayerModel(Transform parent)
    {
        GameObject model = Obj("PlayerModel", parent);
        // The Animator added here is the same one handed to the PlayerAnimParamManager, so both
        // refer to a single component.
        model.Add<PlayerAnimParamManager>().playerAnimator = model.Add<Animator>();
        return model;
    }

    /// <summary>
    /// Returns the card-game canvas inactive; whoever owns it activates it to start a battle, and
    /// useEnemySo is passed straight through to the CombatManager.
    /// </summary>
    public static GameObject CardGame(Transform parent, bool useEnemySo)
    {
        GameAssets assets = GameAssets.Current;
        // The canvas object starts inactive (the last argument of Obj), so nothing under it wakes
        // up while the rest of the method wires it.
        GameObject game = Obj("CardGame", parent, 0, 0, false);
        game.Add<Canvas>();
        game.Add<EnterExitCombat>().Set("animator", game.Add<Animator>());
        Transform t = game.transform;

        // Positions are local offsets from the canvas object, so the player stands at x 400 on the
        // left and the enemy at x 1500 on the right, both at height 500.
        Transform playerPoint = Obj("PlayerPoint", t, 400, 500).transform;
        Transform enemyPoint = Obj("EnemyPoint", t, 1500, 500).transform;
        GameObject hand = Obj("Hand", t, 960, 150);
        GameObject highlight = Img("LiftHighlight", t, Sprite("drop here"), 960, 650, false).gameObject;
        // The drop highlight is 1920 by 700 and centred at (960, 650), so it spans the whole width
        // above the hand row at y 150.
        highlight.Rect(1920, 700);
        highlight.Add<Highlight>();
        GameObject passiveSlot = Img("PassiveSlot", t, Sprite("passive slot"), 1700, 150, false).gameObject;
        passiveSlot.Add<Highlight>();
        Transform drawPile = Obj("DrawPile", t, 100, 100).transform;
        Transform discardPile = Obj("DiscardPile", t, 1820, 100).transform;

        GameObject endTurn = Obj("EndTurnButton", t, 1800, 300);
        endTurn.Add<Image>();
        EndTurnButton endTurnButton = endTurn.Add<EndTurnButton>();
        // The listener is stored on the Button's onClick, so clicking the button calls EndTurn on
        // the EndTurnButton component of the same object.
        endTurn.Add<Button>().onClick.AddPersistentListener(endTurnButton, nameof(EndTurnButton.EndTurn));
        endTurnButton.Set("endTurnGlow", Img("Glow", endTurn.transform, Sprite("glow"), 0, 0, false).gameObject);

        GameObject deselect = Obj("SacrificeDeselect", t, 1500, 150);
        deselect.Add<Image>();
        // The SacrificeDeselect component is created inside the listener call and becomes the
        // click target of its own button.
        deselect.Add<Button>().onClick.AddPersistentListener(deselect.Add<SacrificeDeselect>(), nameof(SacrificeDeselect.TriggerSacrificeDeselect));

        // Two EndBanners differ only in their winner value, and two TurnBanners only in their
        // player flag; each gets its own name and text.
        Banner<EndBanner>("VictoryBanner", t, "Victory").Set("winner", PlayerOrEnemy.Player);
        Banner<EndBanner>("DefeatBanner", t, "Defeat").Set("winner", PlayerOrEnemy.Enemy);
        Banner<TurnBanner>("PlayerTurnBanner", t, "Your turn").Set("player", true);
        Banner<TurnBanner>("EnemyTurnBanner", t, "Enemy turn").Set("player", false);

        // The managers come last, so that everything above has woken up when enabling the game starts a battle.
        GameObject managers = Obj("Managers", t);
        CardManager cardManager = managers.Add<CardManager>();
        CombatManager combatManager = managers.Add<CombatManager>();
        // CombatManager receives both spawn points and the player prefab, plus the enemy reference
        // and player-health assets loaded by GameAssets.
        combatManager.Set("useEnemySo", useEnemySo)
            .Set("playerPrefab", assets.PlayerPrefab)
            .Set("playerPoint", playerPoint)
            .Set("enemyPoint", enemyPoint)
            .Set("enemyRef", assets.EnemyRef)
            .Set("temporärHealthReferens", assets.PlayerHealth);
        cardManager.inventoryObject = assets.Inventory;
        // The GridLayoutGroup is added to the Hand object itself, so the card slots placed under
        // cardHand are laid out by that grid.
        cardManager.Set("cardHand", hand.transform)
            .Set("passiveSlotObject", passiveSlot)
            .Set("cardGridLayout", hand.Add<GridLayoutGroup>())
            .Set("drawableGrid", drawPile)
            .Set("discardedGrid", discardPile)
            .Set("cardSlotPrefab", assets.CardSlotPrefab)
            .Set("endTurnButton", endTurnButton)
            .Set("liftHighlight", highlight);
        return game;
    }

    /// <summary>
    /// Every banner sits at the same spot, (960, 900), and has an Animator and a Text child; T is
    /// the component returned so the caller can chain Set on it.
    /// </summary>
    private static T Banner<T>(string name, Transform parent, string text) where T : MonoBehaviour
    {
        GameObject banner = Obj(name, parent, 960, 900);
        banner.Add<Animator>();
        Text("Text", banner.transform, text);
        return banner.Add<T>();
    }

    /// <summary>
    /// Each Emitter call creates a child object holding a StudioEventEmitter for one FMOD path,
    /// then assigns it to the matching AudioManager field.
    /// </summary>
    public static AudioManager Audio(Transform parent)
    {
        GameObject go = Obj("AudioManager", parent);
        Transform t = go.transform;
        AudioManager audio = go.Add<AudioManager>();
        audio.musicOutdoorEmitter = Emitter("MusicOutdoor", t, "event:/Music/Outdoor");
        audio.musicBattleEmitter = Emitter("MusicBattle", t, "event:/Music/Battle");
        audio.musicIndoorEmitter = Emitter("MusicIndoor", t, "event:/Music/Indoor");
        audio.musicEndingEmitter = Emitter("MusicEnding", t, "event:/Music/Ending");
        audio.musicMenuEmitter = Emitter("MusicMenu", t, "event:/Music/Menu");
        audio.musicOutroEmitter = Emitter("MusicOutro", t, "event:/Music/Outro");
        audio.ambOutdoorEmitter = Emitter("AmbOutdoor", t, "event:/Ambience/Outdoor");
        audio.ambIndoorEmitter = Emitter("AmbIndoor", t, "event:/Ambience/Indoor");
        audio.snapPauseEmitter = Emitter("SnapPause", t, "snapshot:/Pause");
        audio.snapBattleEmitter = Emitter("SnapBattle", t, "snapshot:/Battle");
        audio.sfxPlayerStone = Emitter("Footsteps", t, "event:/SFX/PlayerStone");
        audio.sfxRumble = Emitter("Rumble", t, "event:/SFX/Rumble");
        audio.sfxAmbOutdoor3D = Emitter("AmbOutdoor3D", t, "event:/SFX/AmbOutdoor3D");
        // The three torch emitters play the same event but are separate objects, so each field
        // holds its own emitter.
        audio.sfxTorch1 = Emitter("Torch1", t, "event:/SFX/Torch");
        audio.sfxTorch2 = Emitter("Torch2", t, "event:/SFX/Torch");
        audio.sfxTorch3 = Emitter("Torch3", t, "event:/SFX/Torch");
        audio.dialogueVision1Emitter = Emitter("Vision1", t, "event:/Dialogue/Vision1");
        audio.dialogueVision2Emitter = Emitter("Vision2", t, "event:/Dialogue/Vision2");
        audio.dialogueVision3Emitter = Emitter("Vision3", t, "event:/Dialogue/Vision3");
        audio.voiceIntroEmitter = Emitter("VoiceIntro", t, "event:/Dialogue/Intro");
        // Runs for i = 0, 1 and 2, and adds the same Voiceline path to both lists each time, so
        // index i in DialogueVoicelineEvents and in dialogueEmitters refers to one voiceline.
        for (int i = 0; i < 3; i++)
        {
            audio.DialogueVoicelineEvents.Add(Event("event:/Dialogue/Voiceline" + i));
            audio.dialogueEmitters.Add(Emitter("Voiceline" + i, t, "event:/Dialogue/Voiceline" + i));
        }

        foreach (var field in new List<string>
                 {
                     "ActivateCrystal", "Attack", "Bats", "Defeat", "Dig", "DragStoneOS", "EndRound", "EnemyDestroyed", "Ghost",
                     "Interact", "Journal", "ReceiveDamage", "LiftCard", "PlaceCard", "OpenGate", "DealDamage", "Poisoned",
                     "HealthPickup", "SpectralSabre", "Shield", "SwitchCard", "Stones", "UseCard", "UseCardPassive"
                 })
        {
            // The field name is built from the list entry: "Attack" sets the field "sfxAttack" to
            // the event "event:/SFX/Attack". Each entry needs a matching sfx field on
            // AudioManager.
            audio.Set("sfx" + field, Event("event:/SFX/" + field));
        }
        return audio;
    }
}
