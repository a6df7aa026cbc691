/*
 * Controls when the end-turn button can be pressed and when its glow shows. It follows combat
 * events: turn start, card played, card discarded, discard selection, game start and game results.
 * playerTurn and combatIsDone gate re-enabling, which goes through TryEnableButton. Events that
 * block input set interactable to false directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndTurnButton : MonoBehaviour
{
    private Button button;
    [SerializeField] private GameObject endTurnGlow;
    private bool playerTurn = true;
    private bool combatIsDone = false;

    private void StartTurn()
    {
        playerTurn = true;
        TryEnableButton();
    }

    public void EndTurn()
    {
        // playerTurn is cleared before raising the event, so TryEnableButton and TryEnableGlow
        // refuse until StartTurn runs again.
        playerTurn = false;
        button.interactable = false;
        endTurnGlow.SetActive(false);
        CombatEvents.RaiseEndPlayerTurn();
    }

    public void TryEnableGlow(bool enable)
    {
        // Outside the player's turn the glow is forced off whatever enable asks for.
        if (playerTurn)
        {
            endTurnGlow.SetActive(enable);
        }
        else
        {
            endTurnGlow.SetActive(false);
        }
    }

    private void TryEnableButton()
    { 
        // The button is only ever enabled here, never disabled, so a false check leaves its
        // current state alone.
        if(playerTurn && !combatIsDone)
            button.interactable = true;
    }

    private void SacrificeSelection(bool active)
    {
        if (active)
            button.interactable = false;
        else
            TryEnableButton();
    }

    private void OnGameStart()
    {
        StopAllCoroutines();
        combatIsDone = false;
        // Unlike TryEnableButton, this sets the button on without checking playerTurn.
        button.interactable = true;
    }

    private void OnGameEnd(bool ignore, string ignoreToo)
    {
        StopAllCoroutines();
        combatIsDone = true;
        button.interactable = false;
    }
    
    private void CardDelay(Card card)
    {
        button.interactable = false;
    }

    /// <summary>
    /// The card-played block is lifted only when the discarded card was the player's.
    /// </summary>
    private void CardDelayFinished(bool player, Card card)
    {
        if(player)
            TryEnableButton();
    }

    private System.Collections.IEnumerator Delay(float delay)
    {
        yield return new WaitForSeconds(delay);
        
        TryEnableButton();
    }
    
    private void Awake()
    {
        button = gameObject.GetComponent<Button>();
        CombatEvents.OnStartPlayerTurn += StartTurn;
        CombatEvents.OnCardPlayed += CardDelay;
        CombatEvents.OnCardDiscarded += CardDelayFinished;
        CombatEvents.OnStartGame += OnGameStart;
        CombatEvents.OnGameResults += OnGameEnd;
        CombatEvents.OnCardDiscardSelection += SacrificeSelection;
    }

    private void OnDestroy()
    {
        CombatEvents.OnStartPlayerTurn -= StartTurn;
        CombatEvents.OnCardPlayed -= CardDelay;
        CombatEvents.OnCardDiscarded -= CardDelayFinished;
        CombatEvents.OnStartGame -= OnGameStart;
        CombatEvents.OnGameResults -= OnGameEnd;
        CombatEvents.OnCardDiscardSelection -= SacrificeSelection;
    }
}
