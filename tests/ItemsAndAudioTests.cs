/*
 * Drives the world scenes through host commands and checks inventory, journal pages and FMOD
 * emitters. Emitter state and parameters are read directly from AudioManager.Instance, and
 * one-shots are checked through the captured log. Positions given to StandAt are the spots where
 * each site's trigger or interactable lies.
 */
using System.Linq;
using FMODUnity;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 13 (items, inventory, journal) and 15 (audio), through the world scenes.
/// </summary>
public class ItemsAndAudioTests : GameTest
{
    private static AudioManager Audio => AudioManager.Instance;

    /// <summary>
    /// Reads the parameter's current value from the emitter's FMOD event instance.
    /// </summary>
    private static float Parameter(StudioEventEmitter emitter, string name)
    {
        emitter.EventInstance.getParameterByName(name, out float value);
        return value;
    }

    [Fact]
    public void Job13_AFoundCardGoesIntoTheNextDeckWithItsPopupAndJournalPage()
    {
        Boot("2");
        Run("wait 0.1", "click JournalButton");
        Assert.NotNull(Find("PageMap"));
        Assert.Null(Find("PageStrike"));
        Run("click CloseJournal");
        // The plain dig site; digging it adds a card to the default deck.
        StandAt(0, -4.5f);
        Run("interact", "wait 1", "interact", "wait 2.7");

        // The default deck holds 16 cards, so 17 means the found Strike was added once.
        Assert.Equal(17, Assets.Inventory.cardInventoryList.Count);
        Assert.Equal("Strike", Find<TMPro.TextMeshProUGUI>("ItemName").text);
        Assert.Equal("Strike", Find<UnityEngine.UI.Image>("ItemImage").sprite.name);
        Assert.True(Logged("ItemGet: play ItemGetPopup"));
        Run("click JournalButton");
        Assert.NotNull(Find("PageStrike"));
        Assert.Null(Find("PageAmulet"));
        // GetCardObjects agrees with the list count, so the new card is also in the deck handed
        // out next.
        Assert.Equal(17, Assets.Inventory.GetCardObjects().Count);
    }

    [Fact]
    public void Job13_AFoundItemAndAnInkTagFindTheirJournalPages()
    {
        Boot("2");
        Run("wait 0.1");
        StandAt(0, 4.5f);
        // The interacts advance the elder's conversation to its end. The closing click opens the
        // journal to check the pages.
        Run("interact", "wait 1", "interact", "wait 2", "interact", "wait 2", "interact", "wait 1.1", "click JournalButton");

        Assert.Equal("Amulet of the Elder", Find<TMPro.TextMeshProUGUI>("ItemName").text);
        Assert.NotNull(Find("PageAmulet"));
        // The Bridge page comes from a tag in the conversation rather than from an item.
        Assert.NotNull(Find("PageBridge"));
        Assert.Contains(Assets.Amulet, Assets.Inventory.itemInventoryList);
    }

    [Fact]
    public void Job13_TheInventoryIsResetOnALossAndKeptOnAWin()
    {
        Boot("battle");
        Assets.Inventory.Add(Assets.CardObjects["Claw"]);
        Assets.Inventory.Add(Assets.Amulet);
        CombatEvents.RaiseGameResults(true, "Skeleton");
        // A win keeps what was added: 16 plus Claw is 17.
        Assert.Equal(17, Assets.Inventory.cardInventoryList.Count);

        CombatEvents.RaiseGameResults(false, "Hero");
        // A loss puts the deck back to its 16 cards and clears all items.
        Assert.Equal(16, Assets.Inventory.cardInventoryList.Count);
        Assert.Empty(Assets.Inventory.itemInventoryList);

        Assets.Inventory.Add(Assets.Amulet);
        // Reloading the player also clears items gained after a loss.
        SceneIndexLoader.SceneLoadPlayerReset();
        Assert.Empty(Assets.Inventory.itemInventoryList);
    }

    [Fact]
    public void Job13_CardObjectsTakeTheirPrefabsValuesAndHoverIsRaised()
    {
        Boot("2");
        CardObject smash = Assets.CardObjects["Smash"];
        Assert.Equal("Smash", smash.cardName);
        // Get reads the card's manaCost field, which must match the prefab's value of 2.
        Assert.Equal(2, smash.Get("manaCost"));
        Assert.Equal("Smash", smash.frontImage.name);

        CardObject hovered = null;
        UIHoverEventManager.OnInventoryCardHoverEnter += card => hovered = card;
        Run("wait 0.1", "hover InventoryCard");
        // Hovering the first inventory card raises the event with the Strike card.
        Assert.Equal(Assets.CardObjects["Strike"], hovered);
    }

    [Fact]
    public void Job15_AudioTriggersPlayStopAndSetParameters()
    {
        Boot("2");
        Run("wait 0.1");
        Assert.True(Audio.musicOutdoorEmitter.IsPlaying());
        Assert.True(Audio.ambOutdoorEmitter.IsPlaying());

        StandAt(12, -8);
        // Each StandAt spot triggers one audio trigger. The bats one-shot is logged at the
        // player's position.
        Assert.True(Logged("one-shot event:/SFX/Bats at (12, 0, -8)"));
        Assert.Null(Find("CaveMouth"));
        StandAt(-12, 10);
        Assert.True(Audio.snapBattleEmitter.IsPlaying());
        StandAt(0, 0);
        // Walking away from the battle trigger stops the battle snapshot it started.
        Assert.False(Audio.snapBattleEmitter.IsPlaying());
        StandAt(12, 8);
        // Outdoor music Intensity is set to 0.8 at this spot.
        Assert.Equal(0.8f, Parameter(Audio.musicOutdoorEmitter, "Intensity"));
        StandAt(0, -12);
        Assert.True(Audio.dialogueVision1Emitter.IsPlaying());
        // A Distance above 0 shows the 3D ambience is fed the player's distance.
        Assert.True(Parameter(Audio.sfxAmbOutdoor3D, "Distance") > 0);
    }

    [Fact]
    public void Job15_StopAndSetParameterTriggersActOnTheirOwnEmitter()
    {
        Boot("3");
        Run("wait 0.1");
        Assert.True(Audio.ambIndoorEmitter.IsPlaying());
        var vision = new GameObject("Vision").AddComponent<AudioTrigger>();
        vision.behaviour = AudioTrigger.Behaviour.Play;
        vision.dialogue = AudioTrigger.Dialogue.Vision2;
        // Starts the second vision's dialogue so the later Stop on it has something to stop.
        Audio.SoundManager(vision);
        var stop = new GameObject("AmbienceStop").AddComponent<AudioTrigger>();
        stop.behaviour = AudioTrigger.Behaviour.Stop;
        stop.music = AudioTrigger.Music.AmbIndoor;

        Audio.SoundManager(stop);
        Assert.False(Audio.ambIndoorEmitter.IsPlaying());
        // Stop acts only on its named emitter: indoor music keeps playing.
        Assert.True(Audio.musicIndoorEmitter.IsPlaying());
        vision.behaviour = AudioTrigger.Behaviour.Stop;
        Audio.SoundManager(vision);
        Assert.False(Audio.dialogueVision2Emitter.IsPlaying());

        var set = new GameObject("AmbienceDepth").AddComponent<AudioTrigger>();
        set.behaviour = AudioTrigger.Behaviour.SetParameter;
        set.music = AudioTrigger.Music.AmbIndoor;
        set.parameterName = "Depth";
        set.paramValue = 0.5f;
        Audio.SoundManager(set);
        Assert.Equal(0.5f, Parameter(Audio.ambIndoorEmitter, "Depth"));
        set.music = AudioTrigger.Music.None;
        set.paramValue = 1;
        Audio.SoundManager(set);
        // With Music.None, SetParameter touches no emitter, so Depth stays 0.5 and nothing is
        // logged as an exception.
        Assert.Equal(0.5f, Parameter(Audio.ambIndoorEmitter, "Depth"));
        NoExceptions();
    }

    [Fact]
    public void Job15_BattleMusicFollowsTheSceneAndBeatingYaotlPlaysTheEnding()
    {
        // Five Strikes make the first drawn card a Strike for the drag at the end.
        Boot("3", "Strike", "Strike", "Strike", "Strike", "Strike");
        Run("wait 0.1");
        Assert.True(Audio.sfxRumble.IsPlaying());
        StandAt(0, 4.5f);
        // Standing next to the source drops the rumble's Distance below 2.
        Assert.True(Parameter(Audio.sfxRumble, "Distance") < 2);
        Run("interact", "wait 2", "interact", "wait 1.7");

        // Starting the boss fight sets BossProgression to 2 on the ending music and stops the
        // rumble.
        Assert.Equal(2f, Parameter(Audio.musicEndingEmitter, "BossProgression"));
        Assert.True(Logged("BossProgression  to: 1"));
        Assert.False(Audio.sfxRumble.IsPlaying());
        Assert.True(Audio.musicBattleEmitter.IsPlaying());
        Assert.Equal(1f, Parameter(Audio.musicIndoorEmitter, "Volume"));
        Assert.Equal(1f, Parameter(Audio.sfxTorch3, "Volume"));

        // At 6 health a single Strike finishes the enemy, which starts the ending music in place
        // of the indoor music.
        Object.FindObjectOfType<CombatManager>().enemy.health.healthPoints = 6;
        Run("wait 0.5", "drag Strike LiftHighlight", "wait 1");
        Assert.True(Audio.musicEndingEmitter.IsPlaying());
        Assert.False(Audio.musicIndoorEmitter.IsPlaying());
        Run("wait 5");
        Assert.False(Audio.musicBattleEmitter.IsPlaying());
        // Five seconds later the battle music has stopped and the indoor music and torch volumes
        // are at 0.
        Assert.Equal(0f, Parameter(Audio.musicIndoorEmitter, "Volume"));
        Assert.Equal(0f, Parameter(Audio.sfxTorch1, "Volume"));
    }

    [Fact]
    public void Job15_ButtonAndPanelSoundsPlay()
    {
        Boot("2");
        Run("wait 0.1", "click JournalButton");
        // Clicking the button logs a generic click plus the panel's own open sound.
        Assert.True(Logged("one-shot event:/SFX/Click"));
        Assert.True(Logged("one-shot event:/SFX/JournalOpen"));
        Run("click CloseJournal");
        Assert.True(Logged("one-shot event:/SFX/JournalClose"));
    }

    [Fact]
    public void Job15_VolumeIsKeptThroughPlayerPrefs()
    {
        Boot("0");
        Run("wait 0.1", "slide MusicVolume 0.4");
        // Moving the slider writes the value to PlayerPrefs and records the key as saved.
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("volumeMusic"));
        Assert.Contains("volumeMusic", SavingPersistence.SavedKeys);

        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Run("wait 0.1");
        // After reloading, the slider starts from the stored 0.4. SFX volume, never set, stays at
        // its default of 1, and the Music VCA is set to the stored value.
        Assert.Equal(0.4f, Find<UnityEngine.UI.Slider>("MusicVolume").value);
        Assert.Equal(1f, Find<UnityEngine.UI.Slider>("SFXVolume").value);
        Assert.True(Logged("vca:/Music volume = 0.4"));
    }
}
