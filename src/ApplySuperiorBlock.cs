/*
 * Status-effect card that rewards having no shield: when the user holds no shield effects, the
 * stacks handed to the new effect are doubled.
 */
using UnityEngine;

public class ApplySuperiorBlock : Card
{ 
    public GameObject statusEffectPrefab;
    public int stacks = 1;
    [SerializeField] protected bool expendOnUse;
    private System.Collections.Generic.List<ShieldStatusEffect> shields = new System.Collections.Generic.List<ShieldStatusEffect>();

    protected override void CardAction()
    {
        // Example: stacks 3 becomes 6 with no shields, and stays 3 if the user has any shield.
        var extraMultiplier = stacks;
        shields = FindStatusEffect.FindShieldEffects(CardUser);
        if (shields.Count == 0)
        {
            extraMultiplier *= 2;
        }

        GameObject instantiatedStatusEffect = Instantiate(statusEffectPrefab, CurrentTarget.statusGrid);
        instantiatedStatusEffect.SetActive(false);
        // Passes the counterpart of CurrentTarget, as ApplyStatusEffect does, and keeps the
        // instance only if TryAddStatusEffect accepts it.
        CombatEntity target = (CurrentTarget == CardUser) ? OtherSide : CardUser;
        var newEffect = instantiatedStatusEffect.GetComponent<CombatStatusEffect>();
        if (newEffect.TryAddStatusEffect(CurrentTarget, CardUser, target, extraMultiplier, CanvasTransform))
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
        
        CombatEvents.RaiseStatusEffectApplied();
    }
}
