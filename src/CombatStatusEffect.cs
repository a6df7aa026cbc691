/*
 * Base for combat status effects held in a CombatEntity's statusEffects list. TryAddStatusEffect
 * records the user, target, other side and canvas, then either merges stacks into an effect of the
 * same exact type already on the target or adds itself with the given stacks. AddStacks caps
 * stacks at maxStacks. ConsumeStacks that reaches zero takes the effect off the target's list,
 * deactivates its GameObject and moves it to the target's statusGarbage list. The stack text, when
 * assigned, is refreshed by both AddStacks and ConsumeStacks.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The status effects are getting changed to AttackFactorStatusEffect and AttackStatusEffect, make the new ones from them
/// </summary>
[System.Serializable]
public abstract class CombatStatusEffect : MonoBehaviour
{
    [SerializeField] protected TextMeshProUGUI statusStacksText;
    [SerializeField] protected TextMeshProUGUI nameText;
    [SerializeField] protected TextMeshProUGUI descriptionText;
    public string name = "Namn";
    [TextArea(4,10)]
    [SerializeField] protected string description = "Sample Text";
    public int maxStacks = 1;
    protected CombatEntity StatusUser;
    protected CombatEntity StatusOtherSide;
    protected CombatEntity StatusIntendedTarget;
    protected CombatEntity StatusTarget;
    private System.Type thisType;
    protected Transform CanvasTransform;

    protected int Stacks;
    public int GetStacks()
    {
        return Stacks;
    }

    protected virtual void Awake()
    {
        // Cached so FindThisType compares exact runtime types; a subclass of this effect does not
        // count as a match.
        thisType = GetType();
        if (nameText)
        {
            nameText.text = name;
        }
        if (descriptionText)
        {
            descriptionText.text = description;
        }
    }

    protected virtual void ConsumeStacks(int amount)
    {
        // Clamped so stacks do not go below zero; with 1 stack, consuming 3 leaves 0 and removes
        // the effect.
        if (amount > Stacks)
        {
            amount = Stacks;
        }

        Stacks -= amount;

        if (statusStacksText)
        {
            statusStacksText.text = Stacks.ToString();
        }

        if (Stacks <= 0)
        {
            RemoveStatusEffect();
        }

    }

    private bool FindThisType(CombatEntity target, out CombatStatusEffect found)
    {
        bool result = false;
        found = null;

        // If several effects share the type, the last one in the list is returned.
        foreach (var status in target.statusEffects)
        {
            if (status.GetType() == thisType)
            {
                result = true;
                found = status;
            }
        }

        return result;
    }

    public bool TryAddStatusEffect(CombatEntity target, CombatEntity user, CombatEntity otherSide, int stackAmount, Transform newCanvasTransform)
    {
        StatusIntendedTarget = target;
        StatusTarget = target;
        StatusUser = user;
        StatusOtherSide = otherSide;
        CanvasTransform = newCanvasTransform;

        CombatStatusEffect found;

        if (FindThisType(target, out found))
        {
            AddStacksToStatusEffect(found, stackAmount);
            // False means this instance was not attached; its stacks went to the existing effect
            // instead.
            return false;
        }

        AddStatusEffect(stackAmount, StatusTarget);
        return true;
    }

    protected virtual void AddStacksToStatusEffect(CombatStatusEffect found, int stackAmount)
    {
        found.AddStacks(stackAmount);
    }

    protected virtual void AddStatusEffect(int stackAmount, CombatEntity target)
    {
        AddStacks(stackAmount);
        target.statusEffects.Add(this);
    }

    /// <summary>
    /// Caps at maxStacks: with 2 stacks and maxStacks 3, adding 4 gives 3.
    /// </summary>
    public virtual void AddStacks(int amount)
    {
        ///Check for overflow
        if (Stacks + amount < maxStacks)
        {
            Stacks += amount;
        }
        else
        {
            Stacks = maxStacks;
        }

        if (statusStacksText)
        {
            statusStacksText.text = Stacks.ToString();
        }
    }

    public virtual void RemoveStatusEffect()
    {
        // Relies on StatusTarget having been set by TryAddStatusEffect.
        StatusTarget.statusEffects.Remove(this);
        this.gameObject.SetActive(false);
        StatusTarget.statusGarbage.Add(this);
    }

}
