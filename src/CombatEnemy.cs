/*
 * Runs an enemy's turn from a looping list of EnemyAction steps, where each step either plays one
 * card picked at random from its possible indices or ends the turn. ActionSequence restarts itself
 * after each played card and stops at an EndTurn step after raising OnEndEnemyTurn. The card for
 * the upcoming step is picked one step ahead and shown through UpdateNextAttackDisplay; Awake
 * makes the first pick. cardDelay makes the sequence wait until a non-player card is discarded
 * before it moves on.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public abstract class CombatEnemy : CombatEntity
{
    public CombatPlayer player;
    /// <summary>
    /// Card prefabs addressed by the values in each action's possibleCardIndices.
    /// </summary>
    public List<GameObject> enemyCards = new();
    public List<EnemyAction> actions = new();
    private readonly List<int> possibleCards = new();

    private Canvas canvasTransform;

    [Header("Assignables")]
    [SerializeField] private TextMeshProUGUI nameDisplay;
    [SerializeField] private TextMeshProUGUI attackNameDisplay;
    [SerializeField] private TextMeshProUGUI attackDescriptionDisplay;

    /// <summary>
    /// Set before an enemy card is played and cleared by UpdateCardDelay, which makes
    /// ActionSequence wait until that card is discarded.
    /// </summary>
    private bool cardDelay;
    /// <summary>
    /// Position within the current action's possibleCardIndices; nextCardDescriptionIndex holds the
    /// enemyCards index it resolves to.
    /// </summary>
    private int nextCardIndex;
    private int nextCardDescriptionIndex;

    /// <summary>
    /// Wraps back to 0 after the last action, so the action list repeats.
    /// </summary>
    [SerializeField] protected int currentActionIndex;

    // Loads card prefab from list via index, spawns it somewhere inaccessible for the player, 
    // then sets the prefab card values and plays it
    public void PlayCard(int index)
    {
        // The card is a child of this enemy and is played at once, with no hand or deck involved.
        GameObject cardGameObject = Instantiate(enemyCards[index], transform);
        cardGameObject.transform.position = new Vector3(1000, -1000, 1000);

        Card card = cardGameObject.GetComponent<Card>();

        card.SetCardUser(this);
        card.SetOtherSide(player);
        card.InitializeCard();
        
        card.PlayCard();
    }

    public void StartActionSequence()
    { 
        StartCoroutine(ActionSequence());    
    }

    private void UpdateCardDelay(bool player, Card card)
    {
        // Every enemy subscribes, so any non-player discard clears the flag on all of them.
        if (!player)
        {
            cardDelay = false;
        }
    }

    // Checks the action index to determine the next action
    // Either plays a card and picks the next one, or ends the turn and picks the next card
    private IEnumerator ActionSequence()
    {
        // Each action starts after a one-second pause.
        yield return new WaitForSeconds(1);

        switch (actions[currentActionIndex].action)
        {
            case PlayCardOrEndTurn.PlayCard:
                
                cardDelay = true;

                PlayCard(actions[currentActionIndex].possibleCardIndices[nextCardIndex]);

                // Polls once per frame until UpdateCardDelay clears the flag.
                while (cardDelay)
                {
                    yield return null;
                }

                currentActionIndex++;

                if (currentActionIndex >= actions.Count)
                {
                    currentActionIndex = 0;
                }

                // The next card is picked only for a PlayCard step; before an EndTurn step the
                // display keeps the card just played.
                if (actions[currentActionIndex].action == PlayCardOrEndTurn.PlayCard)
                {
                    nextCardIndex = Random.Range(0, actions[currentActionIndex].possibleCardIndices.Count);
                    nextCardDescriptionIndex = actions[currentActionIndex].possibleCardIndices[nextCardIndex];
                    UpdateNextAttackDisplay();
                }

                break;

            case PlayCardOrEndTurn.EndTurn:

                CombatEvents.RaiseEndEnemyTurn();

                currentActionIndex++;

                if (currentActionIndex >= actions.Count)
                {
                    currentActionIndex = 0;
                }

                // This pick runs without checking the step type, so the action list must be
                // non-empty and the step after an EndTurn needs at least one possible card index.
                nextCardIndex = Random.Range(0, actions[currentActionIndex].possibleCardIndices.Count);
                nextCardDescriptionIndex = actions[currentActionIndex].possibleCardIndices[nextCardIndex];
                UpdateNextAttackDisplay();

                yield break;
        }

        // Each further action runs as a fresh coroutine; the chain ends only at an EndTurn step.
        StartCoroutine(ActionSequence());
    }

    // Updates the displayed card description and name
    protected virtual void UpdateNextAttackDisplay()
    { 
        Card nextCard = enemyCards[nextCardDescriptionIndex].GetComponent<Card>();

        attackNameDisplay.text = nextCard.name;
        // The description is computed with this enemy as the user, so it reflects this enemy's own
        // values.
        attackDescriptionDisplay.text = nextCard.UpdateCardDescription(this);
    }

    protected override void Awake()
    {
        base.Awake();

        nameDisplay.text = name;
        // Needs a non-empty action list whose current step has at least one possible card index.
        nextCardIndex = Random.Range(0, actions[currentActionIndex].possibleCardIndices.Count);
        nextCardDescriptionIndex = actions[currentActionIndex].possibleCardIndices[nextCardIndex];
        UpdateNextAttackDisplay();
        // The shown description is rebuilt whenever any status effect is applied.
        CombatEvents.OnStatusEffectApplied += UpdateNextAttackDisplay;
        CombatEvents.OnCardDiscarded += UpdateCardDelay;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        CombatEvents.OnStatusEffectApplied -= UpdateNextAttackDisplay;
        CombatEvents.OnCardDiscarded -= UpdateCardDelay;
    }
}
