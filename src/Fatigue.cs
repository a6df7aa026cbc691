/*
 * Damage multiplier that is not spent on use: its stacks drop by one at the end of each turn of
 * the side it was placed on, player or enemy.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Fatigue : AttackFactorStatusEffect
{
    public override float UseDamageEffect()
    {
        return damageFactor;
    }

    void ConsumeStackPerTurn()
    {
        ConsumeStacks(1);
    }

    protected override void AddStatusEffect(int stackAmount, CombatEntity target)
    {
        // Subscription happens only when this instance is first attached; stacks merged into it
        // later reuse the existing subscription.
        base.AddStatusEffect(stackAmount, target);
        if (StatusIntendedTarget.GetType() == typeof(CombatPlayer))
        {
            CombatEvents.OnEndPlayerTurn += ConsumeStackPerTurn;
        }
        else
        {
            CombatEvents.OnEndEnemyTurn += ConsumeStackPerTurn;
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    private void OnDestroy()
    {
        if (StatusIntendedTarget is CombatPlayer)
        {
            CombatEvents.OnEndPlayerTurn -= ConsumeStackPerTurn;
        }
        else
        {
            CombatEvents.OnEndEnemyTurn -= ConsumeStackPerTurn;
        }
    }
}
