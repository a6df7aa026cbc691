/*
 * Plays the end-of-game banner when the combat result matches this banner's winner side.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

public class EndBanner : MonoBehaviour
{
    private Animator animator;
    private static readonly int EndGame = Animator.StringToHash("EndGame");
    
    [SerializeField] private PlayerOrEnemy winner;

    private void TryPlayBanner(bool playerWon, string ignore)
    {
        // Each banner is set to one side. On a player win only the Player banner fires, and on a
        // loss only the Enemy banner fires. The string argument is not used.
        switch (winner)
        {
            case PlayerOrEnemy.Player:
                if (playerWon)
                    animator.SetTrigger(EndGame);
                break;
            
            case PlayerOrEnemy.Enemy:
                if(!playerWon)
                    animator.SetTrigger(EndGame);
                break;
        }
    }

    private void Awake()
    {
        animator = GetComponent<Animator>();
        CombatEvents.OnGameResults += TryPlayBanner;
    }

    private void OnDestroy()
    {
        CombatEvents.OnGameResults -= TryPlayBanner;
    }
}
