/*
 * Runs the card battle end to end through the host. Most tests call Boot with the battle scene and
 * a list of card names, then pass Run text commands such as "wait 0.5", "drag <card> <target>" and
 * "click <object>". Results are checked through the scene's CombatManager and CardManager, objects
 * found by name, the text returned by Screen() and the lines checked with Logged or counted in
 * Log. To reach a case quickly, tests also set health, mana or status effects directly, as when
 * the enemy's health is set to 6 before a 6-damage Strike.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 1 to 8: the card battle, through the battle scene and the host's commands.
/// </summary>
public class BattleTests : GameTest
{
    /// <summary>
    /// These helpers look the managers up again on every access, so they still reach the live scene
    /// after a second Boot in the same test, as in Job6_AHandStopsAtTenCardsAndAtTwoEmptyPiles.
    /// </summary>
    private static CombatManager Combat => Object.FindObjectOfType<CombatManager>();
    private static CardManager Cards => Object.FindObjectOfType<CardManager>();
    private static CombatHealth EnemyHealth => Combat.enemy.health;
    private static CombatHealth PlayerHealth => Combat.player.health;

    /// <summary>
    /// Drag commands use card names without spaces (Boot takes "Shield Bash", Play takes
    /// "ShieldBash"), which is why Job6 strips spaces from a card's name before playing it.
    /// </summary>
    private void Play(string card) => Run($"drag {card} LiftHighlight", "wait 1.5");

    [Fact]
    public void Job1_StartingABattleDealsAHandAndShowsTheEnemy()
    {
        Boot("battle");
        Run("wait 0.5");

        Assert.Equal(5, Cards.cardsInHand.Count);
        Assert.Equal(16, Find("DrawPile").transform.childCount + Find("DiscardPile").transform.childCount);
        Assert.Equal(3, Combat.player.Mana);
        string screen = Screen();
        Assert.Contains("Name \"Skeleton\"", screen);
        Assert.Contains("NextAttack \"Claw\"", screen);
        Assert.Contains("NextAttackDescription \"Deal 4 damage.\"", screen);
        Assert.True(Logged("CardGame: trigger EnterCombat"));
        Assert.True(Logged("[fmod] play event:/Music/Battle"));
        Assert.True(Logged("PlayerTurnBanner: trigger TurnEnd"));
        NoExceptions();
    }

    [Fact]
    public void Job2_ACardDroppedOnTheTargetIsPlayedAndElsewhereReturns()
    {
        Boot("battle", "Strike", "Strike", "Strike", "Strike", "Strike");
        // Dropping on "-" targets nothing, so the card goes back to Hand, the hand stays at 5 and
        // mana stays at 3.
        Run("wait 0.5", "drag Strike -", "wait 0.5");
        Assert.Equal(5, Cards.cardsInHand.Count);
        Assert.Equal(3, Combat.player.Mana);
        Assert.Equal("Hand", Find("Strike").transform.parent.name);

        Play("Strike");
        // One Strike takes the enemy from 24 to 18 and mana from 3 to 2.
        Assert.Equal(24 - 6, EnemyHealth.healthPoints);
        Assert.Equal(2, Combat.player.Mana);
        Assert.Equal(4, Cards.cardsInHand.Count);
        Assert.True(Logged("one-shot event:/SFX/UseCard"));
        Assert.True(Logged("Player(Clone): trigger Attack"));
        NoExceptions();
    }

    [Fact]
    public void Job2_UnaffordableCardsAreLockedAndTheEndTurnButtonGlows()
    {
        Boot("battle", "Smash", "Smash", "Smash", "Smash", "Smash");
        Run("wait 0.5");
        Assert.Null(Find("Glow"));
        Play("Smash");

        // Smash leaves 1 mana, so every remaining card shows its liftBlock and the next drag is
        // refused: the hand stays at 4 and Glow appears.
        Assert.Equal(1, Combat.player.Mana);
        Assert.All(Cards.cardsInHand, card => Assert.True(((GameObject)card.GetComponent<LiftCard>().Get("liftBlock")).activeSelf));
        Run("drag Smash LiftHighlight");
        Assert.Equal(4, Cards.cardsInHand.Count);
        Assert.NotNull(Find("Glow"));
    }

    [Fact]
    public void Job3_DamageCardsFollowShieldsAndAttackEffects()
    {
        Boot("battle", "Smash", "Smash", "Bash", "Sharpen", "Sharpen");
        Run("wait 0.5");
        Play("Smash");
        // Without shields Smash takes the enemy from 24 to 20.
        Assert.Equal(24 - 4, EnemyHealth.healthPoints);

        AddEffect<ShieldStatusEffect>(Combat.player, "Shield", 5);
        Play("Sharpen");
        Assert.Equal("Deal 10 damage, halved without shields.", Find("Smash/Description").GetComponent<TMPro.TextMeshProUGUI>().text);
        Play("Bash");
        // With 5 shields on the player, Bash's hit is written as 5 + 2, taking the enemy from 20
        // to 13. Afterwards one AttackStatusEffect with 1 stack remains.
        Assert.Equal(24 - 4 - (5 + 2), EnemyHealth.healthPoints);
        Assert.Equal(1, Combat.player.statusEffects.OfType<AttackStatusEffect>().Single().GetStacks());
    }

    [Fact]
    public void Job3_BlockCardsShieldTheUser()
    {
        Boot("battle", "Shield Bash", "Fortress", "Double Block", "Fortress", "Shield Bash");
        Run("wait 0.5");
        Play("ShieldBash");
        // Shield Bash adds 3 shield stacks under the player's statusGrid and deals 3 damage (24 to
        // 21).
        ShieldStatusEffect shield = FindStatusEffect.FindShieldEffects(Combat.player).Single();
        Assert.Equal(3, shield.GetStacks());
        Assert.Equal(Combat.player.statusGrid, shield.transform.parent);
        Assert.Equal(24 - 3, EnemyHealth.healthPoints);
        shield.RemoveStatusEffect();
        // Mana is restored by hand and RefreshCards is called after it, so the next card can be
        // played in the same turn.
        Combat.player.Mana = 3;
        Cards.RefreshCards();

        Play("Fortress");
        Assert.Equal(6, FindStatusEffect.FindShieldEffects(Combat.player).Single().GetStacks());
        Play("DoubleBlock");
        // Fortress gives 6 stacks from none, and Double Block takes them from 6 to 12.
        Assert.Equal(12, FindStatusEffect.FindShieldEffects(Combat.player).Single().GetStacks());
        Assert.Equal(4, Cards.DrawableCards.Count + Cards.DiscardedCards.Count);

        Combat.player.Mana = 3;
        Cards.RefreshCards();
        Play("ShieldBash");
        Assert.Equal(15, FindStatusEffect.FindShieldEffects(Combat.player).Single().GetStacks());
        Assert.Equal(24 - 3 - 3, EnemyHealth.healthPoints);
        Combat.player.Mana = 3;
        Cards.RefreshCards();
        Play("Fortress");
        // Shield Bash goes from 12 to 15 and deals another 3 (enemy 24 - 3 - 3 = 18). Fortress
        // then adds only 3 here, from 15 to 18, where its first play gave 6.
        Assert.Equal(18, FindStatusEffect.FindShieldEffects(Combat.player).Single().GetStacks());
    }

    [Fact]
    public void Job3_OtherCardEffects()
    {
        Boot("battle", "Ethereal Regeneration", "Cripple", "Poison Dart", "Test Shield", "Strike");
        Run("wait 0.5");
        AddEffect<ShieldStatusEffect>(Combat.player, "Shield", 5);

        Play("EtherealRegeneration");
        // Ethereal Regeneration costs the player 2 health (30 to 28) and raises mana from 3 to 4.
        Assert.Equal(30 - 2, PlayerHealth.healthPoints);
        Assert.Equal(4, Combat.player.Mana);
        Assert.Equal(4, Cards.DrawableCards.Count + Cards.DiscardedCards.Count);

        Play("Cripple");
        Assert.Equal(24 - 3, EnemyHealth.healthPoints);
        // Single() requires the draw pile to hold exactly one card, the Curse, after Cripple deals
        // 3.
        Assert.Equal("Curse", Cards.DrawableCards.Single().CardPrefab.GetComponent<Card>().name);

        Play("PoisonDart");
        Assert.Equal(24 - 3 - 2, EnemyHealth.healthPoints);
        // Poison Dart deals 2 more (21 to 19) and puts one Fatigue on the enemy.
        Assert.Single(Combat.enemy.statusEffects.OfType<Fatigue>());

        Play("TestShield");
        Assert.Equal(24 - 3 - 2, EnemyHealth.healthPoints);
        // Test Shield leaves the enemy at 19, and mana ends at 2.
        Assert.Equal(2, Combat.player.Mana);
        NoExceptions();
    }

    [Fact]
    public void Job4_ASacrificeDiscardsTheChosenCardAndPlaysTheWaitingOne()
    {
        Boot("battle", "Offering", "Strike", "Test Shield", "Test Shield", "Test Shield");
        Run("wait 0.5", "drag Offering LiftHighlight");
        // Dropping Offering opens the sacrifice choice: a deselect control and a discard button on
        // the other cards appear, and the end-turn button is disabled until the choice ends.
        Assert.NotNull(Find("SacrificeDeselect"));
        Assert.NotNull(Find("Strike/DiscardButton"));
        Assert.False(Find<Button>("EndTurnButton").interactable);

        Run("click Strike/DiscardButton", "wait 1");
        // Discarding Strike plays Offering: the enemy goes from 24 to 14, mana from 3 to 2, and
        // the sacrifice controls go away.
        Assert.Equal(24 - 10, EnemyHealth.healthPoints);
        Assert.Equal(2, Combat.player.Mana);
        Assert.Null(Find("Strike"));
        Assert.Null(Find("SacrificeDeselect"));
        Assert.True(Find<Button>("EndTurnButton").interactable);
    }

    [Fact]
    public void Job4_CancellingTheSacrificeReturnsTheCard()
    {
        Boot("battle", "Offering", "Strike", "Test Shield", "Test Shield", "Test Shield");
        Run("wait 0.5", "drag Offering LiftHighlight", "click SacrificeDeselect", "wait 1");

        // A cancel restores everything: no damage, full mana, and the card back at scale one.
        Assert.Equal(24, EnemyHealth.healthPoints);
        Assert.Equal(3, Combat.player.Mana);
        Assert.Equal(Vector3.one, Find("Offering").transform.localScale);
        Assert.Null(Find("DiscardButton"));
    }

    [Fact]
    public void Job4_SpectralBarrageAttacksSeveralTimesAfterADiscard()
    {
        Boot("battle", "Spectral Barrage", "Test Shield", "Test Shield", "Test Shield", "Test Shield");
        Run("wait 0.5", "drag SpectralBarrage LiftHighlight");
        // The card that waits for the sacrifice gets no discard button of its own.
        Assert.Null(Find("SpectralBarrage/DiscardButton"));

        Run("click TestShield/DiscardButton", "wait 2");
        // Three hits of 2 take the enemy from 24 to 18 after the discard.
        Assert.Equal(24 - 3 * 2, EnemyHealth.healthPoints);
        Assert.Equal(2, Combat.player.Mana);
        Assert.Null(Find("SpectralBarrage"));
        Assert.True(Find<Button>("EndTurnButton").interactable);
        Assert.True(Logged("Yes"));
        NoExceptions();
    }

    [Fact]
    public void Job4_SpectralBarrageReturnsOnACancelAndEndsTheBattleWhenItKills()
    {
        Boot("battle", "Spectral Barrage", "Test Shield", "Test Shield", "Test Shield", "Test Shield");
        Run("wait 0.5", "drag SpectralBarrage LiftHighlight", "click SacrificeDeselect", "wait 1");
        Assert.Equal(Vector3.one, Find("SpectralBarrage").transform.localScale);
        Assert.Equal(3, Combat.player.Mana);

        // Ending the turn after a cancel does not fire the barrage, so the enemy stays at 24.
        Run("click EndTurnButton", "wait 8");
        Assert.Equal(24, EnemyHealth.healthPoints);
        NoExceptions();

        // At 5 health the barrage's 3 × 2 = 6 damage is lethal, which ends the battle.
        EnemyHealth.healthPoints = 5;
        Run("drag SpectralBarrage LiftHighlight", "click TestShield/DiscardButton", "wait 2");
        Assert.True(Logged("Player Won"));
        Assert.True(Logged("VictoryBanner: trigger EndGame"));
    }

    [Fact]
    public void Job5_StacksStopAtTheMaximumAndSpentEffectsGoAtTheEnemyTurnEnd()
    {
        Boot("battle", "Rage", "Rage", "Rage", "Rage", "Strike");
        Run("wait 0.5");
        Play("Rage");
        Play("Rage");
        Combat.player.Mana = 3;
        Cards.RefreshCards();
        Play("Rage");
        Play("Rage");
        var fury = Combat.player.statusEffects.OfType<AttackFactorStatusEffect>().Single();
        // Four Rages are played but the stacks stop at the maximum of 3.
        Assert.Equal(3, fury.GetStacks());

        // Each call turns a 6-damage hit into 12 and spends one stack, so after three calls the
        // effect list is empty and the effect object is inactive.
        for (int i = 0; i < 3; i++) Assert.Equal(12, FindStatusEffect.UseDamageEffects(6, Combat.player));
        Assert.Empty(Combat.player.statusEffects);
        Assert.False(fury.gameObject.activeSelf);
        Run("click EndTurnButton", "wait 8");
        // The check uses == rather than Assert.Null, so a destroyed UnityEngine.Object counts as
        // null; the effect is gone only after the enemy turn.
        Assert.True(fury == null);
    }

    [Fact]
    public void Job5_FatigueWearsOffAndConstructsActAtTheTurnEnd()
    {
        Boot("battle", "Totem", "Test Shield", "Test Shield", "Test Shield", "Test Shield");
        Run("wait 0.5");
        Play("Totem");
        var fatigue = AddEffect<Fatigue>(Combat.player, "Fatigue", 2);
        AddEffect<NotShield>(Combat.player, "Hex", 1);
        // The "Hex" NotShield is not found as a shield effect.
        Assert.Empty(FindStatusEffect.FindShieldEffects(Combat.player));

        Run("click EndTurnButton", "wait 0.2");
        // Only 0.2 seconds after ending the turn, Fatigue has dropped from 2 to 1 stacks, and the
        // Totem's effect shows 1.
        Assert.Equal(1, fatigue.GetStacks());
        Assert.Equal("1", Find("TotemEffect/Stacks").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.True(Logged("one-shot event:/SFX/Stones"));
    }

    [Fact]
    public void Job6_EndingTheTurnRunsTheEnemyAndDrawsANewHand()
    {
        Boot("battle");
        Run("wait 0.5");
        Card[] firstHand = Cards.cardsInHand.ToArray();
        Play(firstHand[0].name.Replace(" ", ""));
        Run("click EndTurnButton", "wait 0.5");
        Assert.Empty(Cards.cardsInHand);
        Assert.True(Logged("EnemyTurnBanner: trigger TurnEnd"));

        Run("wait 6");
        // Over the enemy turn the player loses 4 + 5, from 30 to 21. The 4 matches Claw's
        // description, and a new hand of 5 arrives with 3 mana.
        Assert.Equal(30 - 4 - 5, PlayerHealth.healthPoints);
        Assert.Equal(5, Cards.cardsInHand.Count);
        Assert.Equal(3, Combat.player.Mana);
        // The player's banner has fired twice, once at the start and once after the enemy turn.
        Assert.Equal(2, Log.Count(l => l.Contains("PlayerTurnBanner: trigger TurnEnd")));
        Assert.Contains("NextAttack \"Claw\"", Screen());
        NoExceptions();
    }

    [Fact]
    public void Job6_TheDiscardPileIsReshuffledWhenTheDrawPileRunsOut()
    {
        Boot("battle", "Strike", "Strike", "Strike", "Strike", "Strike", "Strike", "Strike");
        Run("wait 0.5", "click EndTurnButton", "wait 7");

        Assert.Equal(5, Cards.cardsInHand.Count);
        Assert.Equal(5, Cards.DiscardedCards.Count);
        Assert.Equal(2, Cards.DrawableCards.Count);
    }

    [Fact]
    public void Job6_AHandStopsAtTenCardsAndAtTwoEmptyPiles()
    {
        Host.Boot("battle", 1, assets =>
        {
            assets.Inventory.cardInventoryList.Clear();
            for (int i = 0; i < 12; i++) assets.Inventory.cardInventoryList.Add(assets.CardObjects["Strike"]);
        });
        // cardsPerNewHand is raised after Boot but before the first wait. The hand is not checked
        // until after a wait, so the 12 requested still stop at 10.
        Object.FindObjectOfType<CardManager>().cardsPerNewHand = 12;
        Run("wait 0.5");
        Assert.Equal(10, Cards.cardsInHand.Count);

        Boot("battle", "Strike", "Strike");
        Run("wait 0.5");
        // With only two cards in the deck the hand stops at 2, and the shortage is logged.
        Assert.Equal(2, Cards.cardsInHand.Count);
        Assert.True(Logged("Not enough discarded cards"));
        NoExceptions();
    }

    [Fact]
    public void Job6_TheEnemyLoopsThroughItsActions()
    {
        Boot("battle", "Test Shield", "Test Shield", "Test Shield", "Test Shield", "Test Shield");
        Run("wait 0.5");
        for (int turn = 0; turn < 2; turn++) Run("click EndTurnButton", "wait 7");

        // Across two enemy turns Claw plays twice among four action sounds, two per turn.
        Assert.Equal(2, Log.Count(l => l == "Claw SFX function played."));
        Assert.Equal(4, Log.Count(l => l.EndsWith("SFX function played.")));
    }

    [Fact]
    public void Job7_AWinShowsTheBannerAndClearsTheTable()
    {
        Boot("battle", "Strike", "Strike", "Strike", "Strike", "Strike");
        Run("wait 0.5");
        // At 6 health one 6-damage Strike wins the battle.
        EnemyHealth.healthPoints = 6;
        Play("Strike");

        Assert.True(Logged("VictoryBanner: trigger EndGame"));
        Assert.False(Logged("DefeatBanner: trigger EndGame"));
        Assert.True(Logged("CardGame: trigger ExitCombat"));
        Assert.True(Logged("one-shot event:/SFX/EnemyDestroyed"));
        Assert.True(Logged("Player Won"));
        Run("wait 5");
        Assert.Empty(Cards.cardsInHand);
        Assert.Equal(0, Find("DrawPile").transform.childCount + Find("DiscardPile").transform.childCount);
        // After the win the booted five-card inventory is kept.
        Assert.Equal(5, Assets.Inventory.cardInventoryList.Count);
    }

    [Fact]
    public void Job7_ALossResetsHealthAndInventory()
    {
        Boot("battle", "Test Shield", "Test Shield", "Test Shield", "Test Shield", "Test Shield");
        Run("wait 0.5");
        // At 3 health the enemy turn is lethal, since Claw alone deals 4.
        PlayerHealth.healthPoints = 3;
        Run("click EndTurnButton", "wait 3");

        Assert.True(Logged("DefeatBanner: trigger EndGame"));
        Assert.True(Logged("one-shot event:/SFX/Defeat"));
        Assert.True(Logged("PlayerModel: Dead = True"));
        Assert.Equal(1, Log.Count(l => l == "Player Lost"));
        Assert.Equal(Assets.PlayerHealth.maxHealth, Assets.PlayerHealth.health);
        // A loss restores full health and resets the inventory to 16 cards, where the test booted
        // 5.
        Assert.Equal(16, Assets.Inventory.cardInventoryList.Count);
    }

    [Fact]
    public void Job8_TheHealthDisplayShowsDamageAndShields()
    {
        Boot("battle", "Strike", "Strike", "Strike", "Strike", "Strike");
        Run("wait 0.5");
        AddEffect<ShieldStatusEffect>(Combat.enemy, "Shield", 2);
        // The screen is read at 0.45 seconds, while the hit number and hurt portrait still show.
        // The enemy's 2 shields absorb 2 of Strike's 6, so the display reads -6 but health goes
        // from 24 to 20.
        Run("drag Strike LiftHighlight", "wait 0.45");

        string screen = Screen();
        Assert.Contains("Number \"-6\"", screen);
        Assert.Contains("Portrait [Skeleton hurt]", screen);
        Assert.Contains("HealthText \"20\"", screen);
        Assert.Contains("HealthBar 20/24", screen);
        Run("wait 2");
        Assert.Contains("Portrait [Skeleton]", Screen());
        Assert.DoesNotContain("Number", Screen());

        PlayerHealth.DoDamage(2);
        PlayerHealth.Heal(1);
        // Damage 2 then heal 1 takes the player from 30 to 28 to 29. The number shows the latest
        // change, +1, and the stored player health follows.
        Assert.Contains("Number \"+1\"", Screen());
        Assert.Equal(29, Assets.PlayerHealth.health);
        AddEffect<ShieldStatusEffect>(Combat.player, "Shield", 4);
        PlayerHealth.DoDamage(1);
        // With 4 shields, 1 damage leaves 3 shields and health unchanged at 29.
        Assert.Contains("ShieldText \"3\"", Screen());
        Assert.Equal(29, Assets.PlayerHealth.health);
    }
}
