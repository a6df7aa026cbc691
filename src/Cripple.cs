/*
 * Damage card that, after dealing its damage, raises a draw-card event with the configured card
 * prefab and true as the second argument.
 */
using UnityEngine;

public class Cripple : DamageCard
{
    [SerializeField]
    private GameObject cardGivenToPlayer;

    protected override void CardAction()
    {
        DoDamage();
        CombatEvents.RaiseDrawCard(cardGivenToPlayer, true);
    }
    
    public override string UpdateCardDescription(CombatEntity user)
    {
        // Same preview as DamageCard, built from the base damage.
        string updatedText = FindStatusEffect.GetUpdatedDescription(description, damage, user);
        if (CardUser is CombatPlayer)
        {
            descriptionText.text = updatedText;
        }
        return updatedText;
    }
}
