using System;
using UnityEngine;

// Static methods used to call events related to Combat for read/write access between different scripts
// More clear than submitting references in Pub/Sub design pattern
// Encourages decoupling since not as many references
public class CombatEvents : MonoBehaviour
{
    // Used to set up values in object-oriented Pub/Sub design pattern
    public static event Action OnStartGame;
    
    public static void RaiseStartGame()
    {
        OnStartGame?.Invoke();
    }

    public static event Action OnEndGame;

    public static void RaiseEndGame()
    { 
        OnEndGame?.Invoke();
    }

    public static event Action<bool, string> OnGameResults;

    public static void RaiseGameResults(bool playerWon, string name)
    { 
        // Audio is optional, but the result event is raised either way.
        if (AudioManager.Instance)
        {
            AudioManager.Instance.musicBattleEmitter.Stop();

            if (playerWon == true)
            {
                AudioManager.Instance.PlaySfxEnemyDestroyed();
                
                // Beating the enemy with this name plays the ending audio.
                if (string.Equals(name, "Yaotl"))
                {
                    AudioManager.Instance.Ending();
                }
            } 
            else 
            {
                AudioManager.Instance.PlaySfxDefeat();
            }
        }

        OnGameResults?.Invoke(playerWon, name);
    }

    // Used to check if any character died, called by CombatHealth, accesed by CombatManager
    public static event Action<CombatEntity> OnDeath;

    public static void RaiseOnDeath(CombatEntity combatEntity)
    { 
        OnDeath?.Invoke(combatEntity);
    }

    // Used to refresh cards during player turn
    public static event Action OnStartPlayerTurn;

    public static void RaiseStartPlayerTurn()
    {
        OnStartPlayerTurn?.Invoke();
    }

    // Used to discard hand during switch turn
    public static event Action OnEndPlayerTurn;

    public static void RaiseEndPlayerTurn()
    { 
        OnEndPlayerTurn?.Invoke();
    }

    // Used to prevent all play functions during enemy turn
    public static event Action OnStartEnemyTurn;

    public static void RaiseStartEnemyTurn()
    {
        OnStartEnemyTurn?.Invoke();
    }

    // Used to draw new hand and switch turn after enemy turn
    public static event Action OnEndEnemyTurn;

    public static void RaiseEndEnemyTurn()
    {
        OnEndEnemyTurn?.Invoke();
    }

    // Add card called when a card with an addcard function is played
    public static event Action<GameObject, bool> OnAddCard;

    //Called by AddCardToHand when adding a card to drawable or Discarded pile
    public static void RaiseDrawCard(GameObject cardPrefab, bool inDrawables)
    {
        OnAddCard?.Invoke(cardPrefab, inDrawables);
    }

    // Used to refresh cards after card usage
    public static event Action<Card> OnCardPlayed;

    public static void RaiseCardPlayed(Card card)
    { 
        OnCardPlayed?.Invoke(card);
    }

    // Used to to remove used card from memory
    public static event Action<CombatEntity, CardAndSlot> OnCardExpended;

    public static void RaiseCardExpended(CombatEntity combatEntity, CardAndSlot cardAndSlot)
    { 
        OnCardExpended?.Invoke(combatEntity, cardAndSlot);
    }

    // Used to enable/disable the buttons to discard during a sacrifice card
    public static event Action<bool> OnCardDiscardSelection;

    public static void RaiseCardDiscardSelection(bool enable)
    {
        OnCardDiscardSelection?.Invoke(enable);
    }

    /// <summary>
    /// The flag is false with a null card when the selection is cancelled.
    /// </summary>
    public static event Action<bool, Card> OnCardDiscardedFromSelection;

    public static void RaiseCardDiscardedFromSelection(bool cardWasDiscarded, Card card)
    { 
        OnCardDiscardedFromSelection?.Invoke(cardWasDiscarded, card);
    }

    // Used to refresh cards after card discard
    public static event Action<bool, Card> OnCardDiscarded;

    public static void RaiseCardDiscarded(bool player, Card card)
    { 
        OnCardDiscarded?.Invoke(player, card);
    }

    public static event Action OnStatusEffectApplied;
    
    public static void RaiseStatusEffectApplied()
    { 
        OnStatusEffectApplied?.Invoke();
    }
}
