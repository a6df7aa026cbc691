/*
 * Flat damage bonus effect: UseDamageEffect spends one stack and returns the bonus, while
 * GetDamageEffect only reads it.
 */
using UnityEngine;

public class AttackStatusEffect : CombatStatusEffect
{

    [SerializeField] protected int damageIncrease;

    public virtual int UseDamageEffect()
    {
        ConsumeStacks(1);
        return damageIncrease;
    }
    public virtual int GetDamageEffect()
    {
        return damageIncrease;
    }

}
