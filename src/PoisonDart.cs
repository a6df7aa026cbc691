/*
 * Card that applies its base status effect, then deals damage scaled by the user's damage effects.
 */
using TMPro;
using UnityEngine;

public class PoisonDart : ApplyStatusEffect
{
    [SerializeField] private int damage = 1;

    protected override void CardAction()
    {
        base.CardAction();

        int damageValue = FindStatusEffect.UseDamageEffects(damage, CardUser);
        CurrentTarget.health.DoDamage(damageValue, false);
    }

    public override string UpdateCardDescription(CombatEntity user)
    {
        string updatedDescription = FindStatusEffect.GetUpdatedDescription(description, damage, user);

        // Only a player's card rewrites its own text, but the string is returned for any user,
        // such as an enemy's next-attack display.
        if (CardUser is CombatPlayer)
        {
            descriptionText.text = updatedDescription;
        }

        return updatedDescription;
    }
}
