/*
 * Tracks an entity's health, optionally mirrored in a HealthScriptableObject, and sends damage
 * through the entity's shield effects before it reaches health. Damage and healing each spawn a
 * popup under the parent canvas and refresh the health bar and shield counter. Damage also sets a
 * shake timer, and while it runs Update jiggles the image sideways and shows the damage sprite.
 * Start must run before DoDamage or Heal, because it caches the image, canvas and CombatEntity
 * they use.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CombatHealth : MonoBehaviour
{
    public int healthPoints = 10;
    [SerializeField] private int maxHealth = 10;
    public bool healthUsesScriptableObject;
    public HealthScriptableObject healthScriptableObject;
    public bool damageable = true;
    public bool dead;
    [SerializeField] private bool displayHealth = false;
    [SerializeField] private GameObject damageNumber;
    [SerializeField] private Transform damageNumberPoint;
    Transform canvasTransform;
    
    [SerializeField] private GameObject entityImageObject;

    Image image;
    Sprite originalSprite;

    [SerializeField] private Sprite damageSprite;
    bool hasDamageSprite;

    Transform imageTransform;
    Vector2 originalPosition;
    [SerializeField] float shakeAmplitude = 50;
    [SerializeField] float shakeFrequency = 50;
    [SerializeField] float shakeTimeFactor = 0.15f;
    float shakeTime;
    
    
    [SerializeField] private GameObject shieldObject;
    
    
    [SerializeField] private TextMeshProUGUI shieldText;
    List<ShieldStatusEffect> shields = new List<ShieldStatusEffect>();

    [SerializeField] private TextMeshProUGUI healthText;
    [SerializeField] private Slider healthBar;
    
    [HideInInspector] public CombatEntity combatEntity;

    private void Start()
    {
        // The asset's values replace the inspector ones before the display is filled in, so the
        // bar starts from the stored health.
        if(healthUsesScriptableObject)
        {
            maxHealth = healthScriptableObject.maxHealth;
            healthPoints = healthScriptableObject.health;
        }
        
        if(displayHealth)
        {
            healthText.text = healthPoints.ToString();
            healthBar.maxValue = maxHealth;
            healthBar.value = healthPoints;
        }
        
        combatEntity = GetComponent<CombatEntity>();
        imageTransform = entityImageObject.transform;
        image = imageTransform.GetComponent<Image>();
        // An unassigned Unity object converts to false, so this flag records whether a damage
        // sprite was set.
        if (damageSprite)
        {
            hasDamageSprite = true;
        }
        originalSprite = image.sprite;
        originalPosition = imageTransform.localPosition;
        Canvas myCanvas = GetComponentInParent<Canvas>();
        // Without a parent canvas, canvasTransform stays null and popups are created with no
        // parent.
        if (myCanvas != null)
        {
            // Get the Transform of the Canvas
            canvasTransform = myCanvas.transform;
        }

    }

    private void Update()
    {
        
        if (shakeTime > 0)
        {
            // The swing shrinks as shakeTime runs down: with amplitude 50 and shakeTime 1.5 it
            // starts at up to 75 units and reaches zero when the timer ends.
            imageTransform.localPosition = new Vector2(originalPosition.x + Mathf.Sin(Time.timeSinceLevelLoad * shakeFrequency) * shakeAmplitude * shakeTime, originalPosition.y);
            shakeTime -= Time.deltaTime;
            if(hasDamageSprite)
                image.sprite = damageSprite;
        }
        else
        {
            // Position and sprite are restored on every frame while no shake is running.
            imageTransform.localPosition = originalPosition;
            if(hasDamageSprite)
                image.sprite = originalSprite;
        }
    }

    public void DoDamage(int amount, bool ignoreShield = false)
    {
        if (!damageable)
            return;
        
        int remaning = amount;
        
        if (!ignoreShield)
        {
            // The shield list is fetched fresh on each hit. Each shield gets whatever the earlier
            // ones left, and the loop stops once nothing remains.
            shields = FindStatusEffect.FindShieldEffects(combatEntity);
            
            if(shields is not null)
            {
                for (var i = 0; i < shields.Count; i++)
                {
                    remaning = shields[i].UseShield(remaning);

                    if (remaning <= 0)
                        break;
                }
            }
        }
        
        healthPoints -= remaning;
        // Clamping gives every hit a shake of 0.45 to 1.5 seconds at the default factor: 1 damage
        // left gives 3 * 0.15, and 20 left gives 10 * 0.15.
        shakeTime = Mathf.Clamp(remaning, 3, 10) * shakeTimeFactor;
        
        var popup = Instantiate(damageNumber, damageNumberPoint.position, Quaternion.identity, canvasTransform);
        var popupText = popup.GetComponentInChildren<TextMeshProUGUI>();
        // The popup shows the amount passed in, before any shield took its share.
        popupText.text = "-" + amount; 
        
        // Clamping at zero lets the exact-zero death check below catch overkill: 3 health hit for
        // 5 ends at 0.
        if (healthPoints < 0) 
            healthPoints = 0;

        if (healthUsesScriptableObject)
        {
            UpdateScriptableObject();
        }

        UpdateHealthBar();

        if (healthPoints is not 0) 
            return;
        
        // Once dead, damageable is false, so any later DoDamage call returns at once.
        damageable = false;
        dead = true;
    }

    public void Heal(int amount)
    {
        // Healing caps at maxHealth. With 8 health and a max of 10, healing 5 ends at 10, while
        // the popup still reads +5.
        if (healthPoints + amount >= maxHealth)
        {
            healthPoints = maxHealth;
        }
        else
        {
            healthPoints += amount;
        }
        
        var popup = Instantiate(damageNumber, damageNumberPoint.position, Quaternion.identity, canvasTransform);
        var popupText = popup.GetComponentInChildren<TextMeshProUGUI>();
        popupText.text = "+" + amount; 
        popupText.color = Color.green;

        if (healthUsesScriptableObject)
        {
            UpdateScriptableObject();
        }
        
        UpdateHealthBar();
    }
    
    public void UpdateHealthBar()
    {
        // With displayHealth off, nothing below runs, including the shield counter.
        if (!displayHealth)
            return;
        
        healthText.text = healthPoints.ToString();
        healthBar.value = healthPoints;

        var combinedStacks = 0;
        shields = FindStatusEffect.FindShieldEffects(combatEntity);
        if (shields.Count <= 0)
        {
            shieldObject.SetActive(false);
            return;
        }
        foreach (var shieldStatusEffect in shields)
        {
            combinedStacks += shieldStatusEffect.GetStacks();
        }

        // Shields still listed with zero total stacks hide the display too.
        if (combinedStacks <= 0)
        {
            shieldObject.SetActive(false);
            return;
        }
        
        // The counter shows the sum of stacks over all shield effects.
        shieldText.text = combinedStacks.ToString();
        shieldObject.SetActive(true);
    }

    private void UpdateScriptableObject()
    {
        // The value is written back so the next Start that reads the asset gets the current
        // health.
        healthScriptableObject.health = healthPoints;
    }
}
