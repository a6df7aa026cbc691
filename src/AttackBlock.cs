/*
 * Places the status effect on the entity opposite the card's current target, then deals modified
 * damage to the current target, so one play affects both sides.
 */
using UnityEngine;

public class AttackBlock : ApplyStatusEffect
{
    [SerializeField] int damage = 1;
    protected override void CardAction()
    {
        // Example: when CurrentTarget is OtherSide, the effect lands on CardUser, who is passed as
        // both the effect's holder and its target, while the damage goes to OtherSide.
        CombatEntity cardTarget = (CurrentTarget == CardUser) ? OtherSide : CardUser;
        GameObject instantiatedStatusEffect = Instantiate(statusEffectPrefab, cardTarget.statusGrid);
        instantiatedStatusEffect.SetActive(false);
        var newEffect = instantiatedStatusEffect.GetComponent<CombatStatusEffect>();
        if (newEffect.TryAddStatusEffect(cardTarget, CardUser, cardTarget, stacks, CanvasTransform))
        {
            instantiatedStatusEffect.SetActive(true);
        }
        else
        {
            Destroy(instantiatedStatusEffect);
        }

        if (expendOnUse)
        {
            CombatEvents.RaiseCardExpended(CardUser, CardAndSlot);
        }
        
        // Raised before the damage is dealt.
        CombatEvents.RaiseStatusEffectApplied();
        
        int calculatedDamage = FindStatusEffect.UseDamageEffects(damage, CardUser);
        CurrentTarget.health.DoDamage(calculatedDamage);
    }

    public override string UpdateCardDescription(CombatEntity user)
    {
        // Uses the damage field regardless of hasDamageInDescription.
        string updatedText = FindStatusEffect.GetUpdatedDescription(description, damage, user);
        if (CardUser is CombatPlayer)
        {
            descriptionText.text = updatedText;
        }
        return updatedText;
    }
}
