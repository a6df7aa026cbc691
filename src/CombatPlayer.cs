/*
 * Shows the player's mana in a text label and a slider, and refreshes both whenever the base
 * entity reports a mana change.
 */
using TMPro;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Serialization;

public class CombatPlayer : CombatEntity
{
    [SerializeField] private TextMeshProUGUI manaText;
    [SerializeField] private Slider manaBar;

    protected override void OnManaChanged()
    {
        manaText.text = Mana.ToString();
        manaBar.value = Mana;
    }

    protected override void Awake()
    {
        base.Awake();
        manaBar.maxValue = maxMana;
        manaBar.value = Mana;
    }
}
