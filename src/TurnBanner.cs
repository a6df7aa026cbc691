/*
 * Fires the TurnEnd animation trigger at the start of a turn. The serialized player flag selects
 * whether it follows the player's turn or the enemy's.
 */
using UnityEngine;

public class TurnBanner : MonoBehaviour
{
    static readonly int TurnEnd = Animator.StringToHash("TurnEnd");
    private Animator animator;
    [SerializeField] private bool player;

    private void PlayBanner()
    {
        animator.SetTrigger(TurnEnd);
    }

    private void Awake()
    {
        animator = GetComponent<Animator>();
        if (player)
        {
            CombatEvents.OnStartPlayerTurn += PlayBanner;
        }
        else
        {
            CombatEvents.OnStartEnemyTurn += PlayBanner;
        }

    }

    private void OnDestroy()
    {
        // The unsubscribe chooses its event from the same flag, so player must stay as it was at
        // Awake for the handler to be removed.
        if (player)
        {
            CombatEvents.OnStartPlayerTurn -= PlayBanner;
        }
        else
        {
            CombatEvents.OnStartEnemyTurn -= PlayBanner;
        }
    }
}
