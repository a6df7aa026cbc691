/*
 * Plays the combat enter animation when a game starts. Plays the exit animation when results
 * arrive, whoever won.
 */
using UnityEngine;

public class EnterExitCombat : MonoBehaviour
{
    private static readonly int Combat = Animator.StringToHash("EnterCombat");
    private static readonly int ExitCombat1 = Animator.StringToHash("ExitCombat");

    [SerializeField] private Animator animator;

    private void EnterCombat()
    {
        animator.SetTrigger(Combat);
    }

    private void ExitCombat(bool ignore, string ignoreToo)
    {
        // Both result arguments are ignored, so a win and a loss trigger the same exit.
        animator.SetTrigger(ExitCombat1);
    }

    private void Awake()
    {
        CombatEvents.OnStartGame += EnterCombat;
        CombatEvents.OnGameResults += ExitCombat;
    }
    
    private void OnDestroy()
    {
        CombatEvents.OnStartGame -= EnterCombat;
        CombatEvents.OnGameResults -= ExitCombat;
    }
}
