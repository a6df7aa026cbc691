/*
 * Tests status effects on the battle scene's two combatants. Each test adds effect prefabs under a
 * combatant's status grid and then calls the static FindStatusEffect helpers or
 * CombatHealth.DoDamage. The results are read back from damage values, stack counts and the status
 * lists.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// FindStatusEffect and ShieldStatusEffect, on the combatants of the battle scene.
/// </summary>
public class StatusEffectTests : GameTest
{
    private readonly CombatManager combat;

    public StatusEffectTests()
    {
        Boot("battle");
        // The short wait lets the scene start so CombatManager has its player and enemy.
        Run("wait 0.1");
        combat = Object.FindObjectOfType<CombatManager>();
    }

    [Fact]
    public void DamageEffectsAddTheBonusThenMultiplyAndSpendAStackEach()
    {
        var strength = AddEffect<AttackStatusEffect>(combat.player, "Strength", 2);
        var fury = AddEffect<AttackFactorStatusEffect>(combat.player, "Fury", 1);

        // Strength's 2 is added before Fury doubles: (6 + 2) * 2 = 16. Each effect spends one
        // stack.
        Assert.Equal((6 + 2) * 2, FindStatusEffect.UseDamageEffects(6, combat.player));
        Assert.Equal(1, strength.GetStacks());
        Assert.DoesNotContain(fury, combat.player.statusEffects);
        // Fury's single stack is spent, so it leaves statusEffects and goes to statusGarbage.
        Assert.Contains(fury, combat.player.statusGarbage);
        Assert.Equal(6 + 2, FindStatusEffect.UseDamageEffects(6, combat.player));
        // Strength's last stack is spent here, so no effects remain.
        Assert.Empty(combat.player.statusEffects);
    }

    [Fact]
    public void FatigueRoundsDownAndKeepsItsStacksWhenUsed()
    {
        var fatigue = AddEffect<Fatigue>(combat.enemy, "Fatigue", 2);

        // Fatigue with 2 stacks turns 5 damage into 2 and keeps both stacks.
        Assert.Equal(2, FindStatusEffect.UseDamageEffects(5, combat.enemy));
        Assert.Equal(2, fatigue.GetStacks());
    }

    [Fact]
    public void DescriptionPreviewSpendsNothing()
    {
        var strength = AddEffect<AttackStatusEffect>(combat.player, "Strength", 2);
        AddEffect<AttackFactorStatusEffect>(combat.player, "Fury", 1);

        // The preview fills {0} with the full 16. A text without a placeholder is returned
        // unchanged.
        Assert.Equal("Deal 16 damage.", FindStatusEffect.GetUpdatedDescription("Deal {0} damage.", 6, combat.player));
        Assert.Equal("Gain 5 shield.", FindStatusEffect.GetUpdatedDescription("Gain 5 shield.", 6, combat.player));
        Assert.Equal(2, strength.GetStacks());
        // The preview spends no stacks and removes no effect.
        Assert.Equal(2, combat.player.statusEffects.Count);
    }

    [Fact]
    public void ShieldsAbsorbFirstAndLeaveTheRestToHealth()
    {
        CombatHealth health = combat.enemy.health;
        var shield = AddEffect<ShieldStatusEffect>(combat.enemy, "Shield", 5);

        health.DoDamage(3);
        // The enemy starts at 24 health. The 5-stack shield takes all 3 damage and keeps 2 stacks.
        Assert.Equal(2, shield.GetStacks());
        Assert.Equal(24, health.healthPoints);

        health.DoDamage(6);
        // The 2 remaining stacks absorb part of the 6 damage and 4 reach health, leaving 20. The
        // spent shield is then removed.
        Assert.Equal(20, health.healthPoints);
        Assert.Empty(FindStatusEffect.FindShieldEffects(combat.enemy));

        AddEffect<ShieldStatusEffect>(combat.enemy, "Shield", 5);
        // With the second argument true, damage skips the shield: 20 becomes 16 and the shield
        // keeps all 5 stacks.
        health.DoDamage(4, true);
        Assert.Equal(16, health.healthPoints);
        Assert.Equal(5, FindStatusEffect.FindShieldEffects(combat.enemy).Single().GetStacks());
    }
}
