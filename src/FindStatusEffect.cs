using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Looks up an entity's status effects by type, and works out damage through its attack effects.
/// </summary>
public static class FindStatusEffect
{
    public static List<ShieldStatusEffect> FindShieldEffects(CombatEntity entity)
    {
        return FindEffects<ShieldStatusEffect>(entity);
    }

    public static List<ConstructStatusEffect> FindConstructEffects(CombatEntity entity)
    {
        return FindEffects<ConstructStatusEffect>(entity);
    }

    private static List<T> FindEffects<T>(CombatEntity entity) where T : CombatStatusEffect
    {
        List<T> found = new List<T>();
        foreach (CombatStatusEffect statusEffect in entity.statusEffects)
        {
            if (statusEffect is T effect)
            {
                found.Add(effect);
            }
        }
        return found;
    }

    /// <summary>
    /// Flat bonuses first, then factors, rounded down; each use spends a stack, so the loops run
    /// over a copy in case an effect is removed.
    /// </summary>
    public static int UseDamageEffects(int damage, CombatEntity user)
    {
        List<CombatStatusEffect> effects = new List<CombatStatusEffect>(user.statusEffects);
        float calculatedDamage = damage;

        foreach (CombatStatusEffect statusEffect in effects)
        {
            if (statusEffect is AttackStatusEffect attackEffect)
            {
                calculatedDamage += attackEffect.UseDamageEffect();
            }
        }

        foreach (CombatStatusEffect statusEffect in effects)
        {
            if (statusEffect is AttackFactorStatusEffect factorEffect)
            {
                calculatedDamage *= factorEffect.UseDamageEffect();
            }
        }

        return Mathf.FloorToInt(calculatedDamage);
    }

    /// <summary>
    /// Writes the damage the user would deal into the description's {0}, spending nothing.
    /// </summary>
    public static string GetUpdatedDescription(string description, int damage, CombatEntity user)
    {
        float calculatedDamage = damage;

        foreach (CombatStatusEffect statusEffect in user.statusEffects)
        {
            if (statusEffect is AttackStatusEffect attackEffect)
            {
                calculatedDamage += attackEffect.GetDamageEffect();
            }
        }

        foreach (CombatStatusEffect statusEffect in user.statusEffects)
        {
            if (statusEffect is AttackFactorStatusEffect factorEffect)
            {
                calculatedDamage *= factorEffect.GetDamageEffect();
            }
        }

        return description.Replace("{0}", Mathf.FloorToInt(calculatedDamage).ToString());
    }

    public static string GetUpdatedDescriptionThisTurn(string description, int damage, CombatEntity user)
    {
        return GetUpdatedDescription(description, damage, user);
    }
}
