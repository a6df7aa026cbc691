using UnityEngine;

/// <summary>
/// Absorbs damage; each point absorbed costs one stack.
/// </summary>
public class ShieldStatusEffect : CombatStatusEffect
{
    /// <summary>
    /// Returns the damage left after this shield, e.g. 5 damage on 3 stacks leaves 2 and removes
    /// the shield.
    /// </summary>
    public int UseShield(int damage)
    {
        int absorbed = Mathf.Min(damage, Stacks);
        ConsumeStacks(absorbed);
        return damage - absorbed;
    }
}
