using UnityEngine;

/// <summary>
/// Multiplies damage by damageFactor; each use costs one stack.
/// </summary>
public class AttackFactorStatusEffect : CombatStatusEffect
{

    [SerializeField] protected float damageFactor = 1f;

    public virtual float UseDamageEffect()
    {
        ConsumeStacks(1);
        ///note this is the multiplier for the damage
        return damageFactor;
    }

    public virtual float GetDamageEffect()
    {
        ///note this is the multiplier for the damage
        return damageFactor;
    }

}
