/*
 * Damages the current target, passing true as the second argument, then gives that same target
 * manaGained mana and expends the card.
 */
using UnityEngine;

public class EtherealRegeneration : Card
{
    [SerializeField]
    private int damage = 1;
    [SerializeField]
    private int manaGained = 1;

    protected override void CardAction()
    {
        CurrentTarget.health.DoDamage(damage, true);
        CurrentTarget.Mana += manaGained;
        CombatEvents.RaiseCardExpended(CardUser, CardAndSlot);
    }
}
