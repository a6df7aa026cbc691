/*
 * Checks pausing, the menus, the intro and the tutorial by clicking buttons and pressing keys
 * through the host. Results are read from the active scene index, the objects found by name, the
 * pause snapshot and the stored player health and inventory.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 14 (pause) and 16 (scenes and menus).
/// </summary>
public class MenuTests : GameTest
{
    [Fact]
    public void Job14_PauseHidesThePlayerKeepingItsAnimatorBoolsAndResumeRestores()
    {
        Boot("2");
        // Moving before pausing sets the Animator's Walking bool to true, so the test can check it
        // survives.
        Run("wait 0.1", "move 1 0", "wait 0.2");
        GameObject player = Player;
        Run("pause");
        Assert.NotNull(Find("PauseMenu"));
        // Pausing deactivates the player and starts the pause snapshot.
        Assert.False(player.activeSelf);
        Assert.True(AudioManager.Instance.snapPauseEmitter.IsPlaying());

        Run("click ResumeButton");
        Assert.Null(Find("PauseMenu"));
        Assert.True(player.activeSelf);
        // Walking is still true after the player comes back from being inactive.
        Assert.True(player.GetComponent<Animator>().GetBool("Walking"));
        Assert.False(AudioManager.Instance.snapPauseEmitter.IsPlaying());
    }

    [Fact]
    public void Job14_QuittingToTheMenuResetsHealthAndInventory()
    {
        Boot("2");
        Run("wait 0.1");
        // Health and items are changed first so the quit's reset can be seen.
        Assets.PlayerHealth.health = 5;
        Assets.Inventory.Add(Assets.Amulet);
        Run("pause", "click QuitToMenuButton", "wait 0.1");

        // Quitting to the menu refills health to 30 and empties items. It then loads the menu
        // scene, whose PlayButton is present and whose OverworldUI is not.
        Assert.Equal(30, Assets.PlayerHealth.health);
        Assert.Empty(Assets.Inventory.itemInventoryList);
        Assert.NotNull(Find("PlayButton"));
        Assert.Null(Find("OverworldUI"));
    }

    [Fact]
    public void Job14_TheEscapeKeyTogglesThePauseSnapshot()
    {
        Boot("2");
        // Escape starts the pause snapshot and a second Escape stops it.
        Run("wait 0.1", "key Escape");
        Assert.True(AudioManager.Instance.snapPauseEmitter.IsPlaying());
        Run("key Escape");
        Assert.False(AudioManager.Instance.snapPauseEmitter.IsPlaying());
    }

    [Fact]
    public void Job16_PlayResetsThePlayerAndTheIntroMovesOnOnce()
    {
        Boot("0");
        Assets.PlayerHealth.health = 5;
        Run("wait 0.1", "click PlayButton", "wait 0.1");
        // Play restores health from 5 to 30 and loads scene 1.
        Assert.Equal(30, Assets.PlayerHealth.health);
        Assert.Equal(1, Engine.ActiveScene);

        Run("wait 5.9");
        // After six seconds in all the intro has not moved on by itself.
        Assert.Equal(1, Engine.ActiveScene);
        Run("wait 0.2", "hold E 2.1", "wait 1");
        // Holding E for 2.1 s skips to scene 2.
        Assert.Equal(2, Engine.ActiveScene);
        Run("wait 2");
        // A further two seconds bring no second scene change.
        Assert.Equal(2, Engine.ActiveScene);
    }

    [Fact]
    public void Job16_HoldingInteractSkipsTheIntroAndEscapeQuits()
    {
        Boot("1");
        Run("wait 0.1", "hold E 1");
        Assert.NotNull(Find("SkipPanel"));
        // One second of holding gives progress 0.5, checked to one decimal place, so the full hold
        // takes about two seconds.
        Assert.Equal(0.5f, Find<UnityEngine.UI.Slider>("SkipProgress").value, 1);
        Run("hold E 1.1", "wait 0.5");
        // After the hold completes, the fade is past 0.3 alpha within half a second, and the scene
        // changes about a second later.
        Assert.True(Find<UnityEngine.UI.Image>("Fade").color.a > 0.3f);
        Run("wait 0.6");
        Assert.Equal(2, Engine.ActiveScene);

        Boot("1");
        Run("wait 0.1", "key Escape");
        // In scene 1, Escape requests a quit. In scene 0, the QuitButton does.
        Assert.True(Engine.QuitRequested);
        Boot("0");
        Run("wait 0.1", "click QuitButton");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void Job16_TheTutorialStepsAndItsLastNextHidesIt()
    {
        Boot("2");
        Run("wait 0.1", "click NextButton", "wait 0.1");
        Assert.NotNull(Find("TutorialPopup2"));
        Run("click PreviousButton", "wait 0.1");
        Assert.NotNull(Find("TutorialPopup1"));
        // From popup 1 the Next buttons lead to popup 2, then popup 3. The third Next hides the
        // canvas.
        Run("click NextButton", "wait 0.1", "click NextButton", "wait 0.1", "click NextButton", "wait 0.1");
        Assert.Null(Find("TutorialCanvas"));

        Boot("2");
        // Skip hides the tutorial at once.
        Run("wait 0.1", "click SkipButton");
        Assert.Null(Find("TutorialCanvas"));
    }

    [Fact]
    public void Job16_TheFirstOverworldUIIsKeptIntoTheNextScene()
    {
        Boot("2");
        Run("wait 0.1");
        GameObject hud = Find("OverworldUI");
        Run("click DoorButton", "wait 0.1");
        Assert.Equal(3, Engine.ActiveScene);
        // The door loads scene 3 with the same OverworldUI object, and exactly one copy exists
        // across all objects.
        Assert.Same(hud, Find("OverworldUI"));
        Assert.Single(Engine.AllGameObjects, g => g.name == "OverworldUI");
        Run("move 0 1", "wait 1.2", "move 0 0", "interact");
        // Walking to the next interactable and interacting hides the kept HUD.
        Assert.False(hud.activeSelf);
    }
}
