/*
 * Basic attack card: its base damage is adjusted by the user's damage effects and dealt to the
 * current target. The description preview uses the same base value. The UI text is written only
 * for player cards, but the text is always returned.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class DamageCard : Card
{
    [SerializeField]
    protected int damage = 1;
    
    protected override void CardAction()
    {
        DoDamage();
    }

    /// <summary>
    /// Virtual so subclasses can trigger the hit at a chosen point in their own CardAction.
    /// </summary>
    protected virtual void DoDamage()
    {
        int calculatedDamage = FindStatusEffect.UseDamageEffects(damage, CardUser);
        CurrentTarget.health.DoDamage(calculatedDamage);
    }

    public override string UpdateCardDescription(CombatEntity user)
    {
        string updatedText = FindStatusEffect.GetUpdatedDescription(description, damage, user);
        if (CardUser is CombatPlayer)
        {
            descriptionText.text = updatedText;
        }
        return updatedText;
    }
}
