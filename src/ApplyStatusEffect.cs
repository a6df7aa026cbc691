/*
 * Card that creates a status-effect instance on the current target's status grid and keeps it only
 * if the effect accepts being added. The instance stays inactive until then and is destroyed if
 * refused. Afterwards the card may be expended, and a status-applied event is raised so cards
 * refresh their descriptions.
 */
using UnityEngine;

public class ApplyStatusEffect : Card
{ 
    public GameObject statusEffectPrefab;
    public int stacks = 1;
    [SerializeField] protected bool expendOnUse;
    [SerializeField] protected bool hasDamageInDescription;
    [SerializeField] protected int damageInDescription;
    
    protected override void CardAction()
    {
        GameObject instantiatedStatusEffect = Instantiate(statusEffectPrefab, CurrentTarget.statusGrid);
        instantiatedStatusEffect.SetActive(false);
        // The counterpart of CurrentTarget: OtherSide when the card targets its own user,
        // otherwise the user.
        CombatEntity target = (CurrentTarget == CardUser) ? OtherSide : CardUser;
        var newEffect = instantiatedStatusEffect.GetComponent<CombatStatusEffect>();
        if (newEffect.TryAddStatusEffect(CurrentTarget, CardUser, target, stacks, CanvasTransform))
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
        
        // Raised even when the effect was refused.
        CombatEvents.RaiseStatusEffectApplied();
    }

    public override string UpdateCardDescription(CombatEntity user)
    {
        // Without damage in the description, the raw text is returned and the UI text is left
        // untouched.
        if (!hasDamageInDescription) return description;
        var updatedText = FindStatusEffect.GetUpdatedDescriptionThisTurn(description, damageInDescription, user);
        if (CardUser is CombatPlayer)
        {
            descriptionText.text = updatedText;
        }
        return updatedText;
    }
}
