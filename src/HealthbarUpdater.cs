/*
 * Shows the player's health as a slider and as "current/max" text, read from the health asset. It
 * redraws on game end, on healthChanged and on scene-load reset. It also draws once in Awake so
 * the bar is correct before any event.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UnityEngine.UI.Slider))]
public class HealthbarUpdater : MonoBehaviour
{
    public TextMeshProUGUI healthbarText;
    public HealthScriptableObject playerHealth;
    private Slider healthbarSlider;
    
    /// <summary>
    /// Runs in the editor when values change and only warns; missing references still fail at
    /// runtime.
    /// </summary>
    void OnValidate()
    {
        if (healthbarText == null)
        {
            Debug.LogWarning("TMPText reference is missing!", this);
        }
        
        if (playerHealth == null)
        {
            Debug.LogWarning("Health ScriptableObject reference is missing!", this);
        }
    }

    void Awake()
    {
        healthbarSlider = GetComponent<Slider>();
        // The slider range is set once here, so later maxHealth changes update the text but not
        // the slider's maximum.
        healthbarSlider.maxValue = playerHealth.maxHealth;
        healthbarSlider.minValue = 0;
        CombatEvents.OnEndGame += UpdateHealthUI;
        HealthScriptableObject.healthChanged += UpdateHealthUI;
        SceneIndexLoader.SceneLoadPlayerReset += UpdateHealthUI;
        UpdateHealthUI();
    }

    private void UpdateHealthUI()
    {
        // With health 7 and maxHealth 20 this shows "7/20" and puts the slider at 7 on 0..20.
        healthbarText.text = $"{playerHealth.health}/{playerHealth.maxHealth}";
        healthbarSlider.value = playerHealth.health;
    }

    private void OnDestroy()
    {
        CombatEvents.OnEndGame -= UpdateHealthUI;
        HealthScriptableObject.healthChanged -= UpdateHealthUI;
        SceneIndexLoader.SceneLoadPlayerReset -= UpdateHealthUI;
    }
}
