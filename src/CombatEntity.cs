using System.Collections.Generic;
using UnityEngine;

// Abstract used to avoid writing common code for both player and enemy
[RequireComponent(typeof(CombatHealth))]
public abstract class CombatEntity : MonoBehaviour
{
    // Contains references to the game objects that represent the status effects
    public List<CombatStatusEffect> statusEffects = new();
    // Maintains order of attention for the status effects
    public Transform statusGrid;
    // Contains the status effects to be destroyed after actions have resolved, done to preserve foreach loops
    [HideInInspector] public List<CombatStatusEffect> statusGarbage = new();
    // Used for switch statements checking which enemy you are fighting
    public string name = "Namn";
    // Used to highlight in which target entity an instantiated lift card should be placed
    public GameObject cardLiftHighlight;
    // Usually set to start, but higher can be set if anything increases above base value
    [SerializeField] protected int maxMana = 3;
    // Refresh Available cards every time the current mana is set
    public int Mana
    {
        // Setting Mana always calls OnManaChanged, even if the value did not change.
        get { return mana; }
        set 
        {
            // Not clamped to maxMana, so effects can push mana over it.
            mana = value;
            OnManaChanged();
        }
    }

    // Set current mana to max if value is higher (Unused)
    private int ValidateManaValue(int value)
    { 
        if (value > maxMana)
        {
            value = maxMana;
        }
        return value;
    }

    // Refresh cards to see if player can use cards
    protected virtual void OnManaChanged()
    { 
        
    }
    // End of turn
    public virtual void ResetMana()
    {
        Mana = maxMana;
    }

    // Used to lessen compositional stress in a Start() in deriving classes
    [HideInInspector] public CombatHealth health;
    protected int mana;

    public Animator animator;

    protected virtual void Awake()
    {
        health = GetComponent<CombatHealth>();

        // Goes through the setter, so subclasses' OnManaChanged runs during Awake.
        Mana = maxMana;

        if (TryGetComponent(out Animator anim))
        {
            animator = anim;
        }

        // Removed status effects are destroyed once the enemy turn ends.
        CombatEvents.OnEndEnemyTurn += EmptyStatusGarbage;
    }

    protected virtual void OnDestroy()
    {
        CombatEvents.OnEndEnemyTurn -= EmptyStatusGarbage;
    }

    // Destroys the non required status effects after they resolve, so as to make foreach loops work
    public void EmptyStatusGarbage()
    {
        foreach (CombatStatusEffect combatStatusEffect in statusGarbage)
        {
            // Destroys only the component, not its GameObject.
            Destroy(combatStatusEffect);
        }
        statusGarbage.Clear();
    }
}
