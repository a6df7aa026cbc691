/*
 * Runs the outdoor scene through host commands and checks movement, interactables, dialogue, digs,
 * fights, visions and wall see-through. Most checks read log lines, the host's screen text,
 * objects found by name and InputManager.canAct. Each test starts from the constructor's booted
 * scene 2, and a few boot it again with a fixed deck.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 9, 10, 11, 12 and 17: the outdoor world (scene 2) and the host's commands.
/// </summary>
public class WorldTests : GameTest
{
    public WorldTests()
    {
        Boot("2");
        // The wait lets every object in the scene start before a test acts.
        Run("wait 0.1");
    }

    /// <summary>
    /// A name counts as active when Find returns an object for it.
    /// </summary>
    private static bool Active(string name) => Find(name) != null;

    [Fact]
    public void Job9_MoveInputWalksRelativeToTheCamera()
    {
        Run("move 0 1", "wait 1");
        // Forward input walks along +z with no sideways drift and faces 0°, which shows input is
        // taken relative to the camera.
        Assert.True(Player.transform.position.z > 3);
        Assert.True(Mathf.Abs(Player.transform.position.x) < 0.01f);
        Assert.True(Logged("[fmod] play event:/SFX/PlayerStone"));
        Assert.True(Logged("Player: Walking = True"));
        Assert.Equal(0, Player.transform.eulerAngles.y, 1);

        Run("move 1 0", "wait 0.5", "move 0 0", "wait 0.1");
        Assert.True(Player.transform.position.x > 1);
        // Right input faces 90° and moves along +x. Stopping ends the footstep event and clears
        // Walking.
        Assert.Equal(90, Player.transform.eulerAngles.y, 1);
        Assert.True(Logged("[fmod] stop event:/SFX/PlayerStone"));
        Assert.True(Logged("Player: Walking = False"));

        InputManager.SetCanAct(false);
        Vector3 before = Player.transform.position;
        Run("move 0 1", "wait 0.5");
        // With canAct off, input no longer moves the player.
        Assert.Equal(before, Player.transform.position);
    }

    [Fact]
    public void Job10_OnlyTheNearestInteractableIsFocusedAndInteracted()
    {
        StandAt(-5, -1.5f);
        // Between the fight and vision sites, only the nearer one shows its popup.
        Assert.True(Active("FightSiteInteract/Popup"));
        Assert.False(Active("VisionSiteInteract/Popup"));

        Run("interact");
        // Interacting turns the player to about 326°, within 3°, and hides the HUD. It also blocks
        // input and switches to the site's camera.
        Assert.Equal(326f, Player.transform.eulerAngles.y, 3f);
        Assert.False(InputManager.canAct);
        Assert.False(Active("OverworldUI"));
        Assert.True(Active("Shovel"));
        Assert.True(Logged("Player: Kneeling = True"));
        Assert.True(Logged("one-shot event:/SFX/Interact"));
        Assert.Contains("camera: FightSiteCam", Screen());
        Run("wait 1");
        Assert.Contains("Line \"The soil is loose here.\"", Screen());
        // After a second the site's first dialogue line shows and the see-through mask is at zero
        // scale.
        Assert.Equal(0, Find("StencilMask").transform.localScale.x);
    }

    [Fact]
    public void Job10_FocusGoesOnAfterAPauseAndPastADestroyedInteractable()
    {
        Run("pause", "click ResumeButton");
        StandAt(-6, -2);
        // After a pause and resume, focus still picks one of the two sites.
        Assert.True(Active("FightSiteInteract/Popup") || Active("VisionSiteInteract/Popup"));

        Object.Destroy(Find("FightSite"));
        Run("wait 0.2", "interact", "wait 1");
        // Once the fight site is destroyed, focus moves to the vision site without an exception.
        Assert.Contains("camera: VisionSiteCam", Screen());
        NoExceptions();
    }

    [Fact]
    public void Job10_InputStaysOffUntilTheCameraHasBlendedBack()
    {
        StandAt(0, 4.5f);
        // The repeated interacts run the elder's dialogue to its end.
        Run("interact", "wait 1", "interact", "interact", "interact", "interact", "interact");
        Assert.True(Active("OverworldUI"));
        Assert.Contains("camera: ExplorationCam", Screen());
        // The HUD and exploration camera are back, but input stays off during the camera blend.
        Assert.False(InputManager.canAct);

        Run("wait 1");
        // About a second later input returns, the speech bubble is gone and the amulet has been
        // given.
        Assert.True(InputManager.canAct);
        Assert.False(Active("SpeechBubble"));
        Assert.True(Logged("Player: Talking = False"));
        Assert.Contains(Assets.Amulet, Assets.Inventory.itemInventoryList);
    }

    [Fact]
    public void Job10_AnAutomaticInteractableActsOnCollision()
    {
        StandAt(7.2f, 0);
        // The gate acts as soon as the player reaches it: its log line appears and input is turned
        // off without an interact.
        Assert.True(Logged("eeee"));
        Assert.False(InputManager.canAct);
        Run("wait 1", "interact");
        // After the gate has acted, its collider is disabled.
        Assert.False(Find("Gate/GateInteract").GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void Job11_TalkingPlaysTheStoryWithItsTagsAndVoicelines()
    {
        StandAt(0, 4.5f);
        Run("interact", "wait 0.3");
        string typing = Find<TMPro.TextMeshProUGUI>("Line").text;
        // After 0.3 s only part of the first line is typed, and each character plays the blip.
        Assert.True(typing.Length > 0 && typing.Length < "Welcome, digger.".Length);
        Assert.True(Logged("[audio] Line: blip"));
        Run("wait 1");
        Assert.Equal("Welcome, digger.", Find<TMPro.TextMeshProUGUI>("Line").text);
        Assert.True(Logged("[fmod] play event:/Dialogue/Voiceline1"));
        // The full line plays Voiceline1, while the Bridge object stays off until the next line.
        Assert.False(Active("Bridge"));

        Run("interact", "wait 0.1");
        Assert.True(Active("Bridge"));
        // The second line shows the Bridge and types at 40 characters a second. Two seconds later
        // the speed is back to 30.
        Assert.Equal(40, Find<TypewriterEffect>("Line").charactersPerSecond);
        Run("wait 2");
        Assert.Equal(30, Find<TypewriterEffect>("Line").charactersPerSecond);

        Run("interact", "wait 1");
        Assert.True(Logged("Player: trigger Talk"));
        Assert.True(Logged("event:/Dialogue/Voiceline2: Progression = 3"));
        // The third line triggers the Talk animation and sets Voiceline2's Progression to 3, and
        // the crow is moved.
        Assert.NotEqual(new Vector3(-2, 3, 8), Find("Crow").transform.position);

        Run("interact");
        // The last interact closes the panel and brings back the HUD.
        Assert.False(Active("DialoguePanel"));
        Assert.True(Active("OverworldUI"));
        NoExceptions();
    }

    [Fact]
    public void Job12_ADigThatLeadsToAFightOpensTheCardGameAndAWinClosesIt()
    {
        // A fixed five-Strike deck makes the dragged card a Strike.
        Boot("2", "Strike", "Strike", "Strike", "Strike", "Strike");
        Run("wait 0.1");
        StandAt(-6, -1.5f);
        Run("interact", "wait 1", "interact");
        Assert.True(Logged("one-shot event:/SFX/Dig at (-6, 0, 0)"));
        Assert.True(Logged("Player: Digging = True"));
        Run("wait 1.7");
        Assert.True(Active("CardGame"));
        Assert.False(Active("OverworldUI"));
        Assert.Equal(1, InteractableDig.timesDug);
        Assert.Null(Find("DirtBurst"));
        // The card game opens 1.7 s into the dig. The site is counted as dug once, its dirt burst
        // is gone and its mesh is hidden.
        Assert.False(Find("FightSite").GetComponent<MeshRenderer>().enabled);
        CombatEnemy enemy = Object.FindObjectOfType<CombatManager>().enemy;
        Assert.Equal("Skeleton", enemy.name);

        Assert.True(Logged("event:/Music/Outdoor: Volume = 1"));
        Object.FindObjectOfType<CombatManager>().player.health.DoDamage(4);
        enemy.health.healthPoints = 6;
        // With 6 health the enemy falls to one Strike. Six seconds then cover the win and the
        // return to the overworld.
        Run("wait 0.5", "drag Strike LiftHighlight", "wait 6");
        Assert.False(Active("CardGame"));
        Assert.True(Active("OverworldUI"));
        // The 4 damage taken in battle carries over: 30 − 4 shows as 26/30.
        Assert.Equal("26/30", Find<TMPro.TextMeshProUGUI>("PlayerHealthText").text);
        Assert.True(Logged("event:/Music/Outdoor: Volume = 0"));
        Assert.Contains("camera: ExplorationCam", Screen());
        Run("wait 1.1");
        Assert.True(InputManager.canAct);
        // Input and the interacting flag come back only after the camera blend.
        Assert.False(Interactable.currentlyInteracting);
        NoExceptions();
    }

    [Fact]
    public void Job12_ALostFightRefillsHealthAndLoadsTheMainMenu()
    {
        StandAt(-6, -1.5f);
        Run("interact", "wait 1", "interact", "wait 1.7");
        Object.FindObjectOfType<CombatManager>().player.health.healthPoints = 1;
        Run("wait 0.5", "click EndTurnButton", "wait 3");
        Assert.True(Logged("Player Lost"));
        // Losing refills the stored health to 30.
        Assert.Equal(30, Assets.PlayerHealth.health);

        Run("wait 6");
        // Six seconds after the loss, the main menu scene 0 is loaded.
        Assert.Equal(0, Engine.ActiveScene);
        Assert.NotNull(Find("PlayButton"));
        Assert.Null(Find("OverworldUI"));
        NoExceptions();
    }

    [Fact]
    public void Job12_AVisionEndsAfterItsClipOrOnAHeldInteract()
    {
        StandAt(-6, -2.5f);
        Run("interact", "wait 1", "interact", "wait 1.6");
        Assert.True(Active("VisionCanvas/Vision"));
        Assert.True(Logged("event:/Music/Outdoor: Volume = 1"));

        Run("hold E 2.1");
        // Holding E for 2.1 s ends the vision early and sets the outdoor music volume back to 0.
        Assert.False(Active("VisionCanvas"));
        Assert.True(Logged("event:/Music/Outdoor: Volume = 0"));
        Run("wait 1.1");
        Assert.True(InputManager.canAct);

        Boot("2");
        Run("wait 0.1");
        StandAt(-6, -2.5f);
        Run("interact", "wait 1", "interact", "wait 1.6", "wait 4.5");
        // Without a hold, the vision is still showing 6.1 s after the second interact. It is gone
        // 0.6 s later.
        Assert.True(Active("VisionCanvas"));
        Run("wait 0.6");
        Assert.False(Active("VisionCanvas"));
    }

    [Fact]
    public void Job12_APlainDigReturnsLeavesAHoleAndFindsTheItem()
    {
        StandAt(0, -4.5f);
        Run("interact", "wait 1", "interact", "wait 1.6");
        Assert.NotNull(Find("DugHole"));
        Assert.False(Find("PlainSite").GetComponent<MeshRenderer>().enabled);
        Run("wait 1.1");
        Assert.True(InputManager.canAct);
        // The plain dig leaves a hole, hides the site's mesh and adds a card, making 17.
        Assert.Equal(17, Assets.Inventory.cardInventoryList.Count);

        Run("interact", "wait 1");
        // A dug site starts no dialogue on a further interact.
        Assert.False(Active("DialoguePanel"));
    }

    [Fact]
    public void Job12_TheDialoguesEndStopsOnlyTheCurrentInteractable()
    {
        StandAt(0, 4.5f);
        Run("interact", "wait 1");
        Find<DialogueSystem>("DialogueSystem").ExitDialogue();
        Run("wait 1.1");
        Assert.True(InputManager.canAct);
        // Ending the dialogue stops only the talking interactable: Talking is cleared once and no
        // kneeling state is touched.
        Assert.Equal(1, Log.Count(l => l.Contains("Player: Talking = False")));
        Assert.DoesNotContain(Log, l => l.Contains("Kneeling = False"));
    }

    [Fact]
    public void Job17_AWallBetweenCameraAndPlayerIsSeenThroughAndShownAgain()
    {
        Run("move 0 1", "wait 5.2", "move 0 0", "wait 0.6");
        var wall = Find<Obscurable>("Wall");
        // After walking far enough forward, the wall lies between the camera and the player. It is
        // marked obscured, swaps to the see-through material and grows the stencil mask.
        Assert.True(wall.IsObscured);
        Assert.Equal("StoneSeeThrough", Find("Wall").GetComponent<MeshRenderer>().material.name);
        Assert.True(Find("StencilMask").transform.localScale.x > 0);

        Run("move 0 -1", "wait 2", "move 0 0", "wait 0.6");
        Assert.False(wall.IsObscured);
        // Walking back clears the obscured state and restores the stone material.
        Assert.Equal("Stone", Find("Wall").GetComponent<MeshRenderer>().material.name);
    }

    [Fact]
    public void Job17_WorldVisualsRun()
    {
        Vector3 marker = Find("QuestMarker").transform.localPosition;
        Run("wait 0.5");
        // The quest marker's position changes over time, and the crystal's emissive colour is set.
        Assert.NotEqual(marker, Find("QuestMarker").transform.localPosition);
        Assert.Equal(new Color(0.2f, 0.6f, 1f).ToString(), Find("Crystal").GetComponent<MeshRenderer>().Get("emissive").ToString());

        StandAt(0, 4.5f);
        Transform popup = Find("ElderInteract/Popup").transform;
        // A positive dot product means the popup's forward faces away from the camera, along the
        // view.
        Assert.True(Vector3.Dot(popup.forward, popup.position - Camera.main.transform.position) > 0);
    }
}
