/*
 * Runs a turn-based battle as a state machine driven by CombatEvents. Enabling the object spawns
 * the player and the enemy and starts the player turn. The end-player-turn event disables the
 * cards, plays the player's construct effects in turn, checks the enemy for death and starts the
 * enemy's actions. The end-enemy-turn event checks the player and starts the next player turn.
 * Each transition checks currentGameState first, so an event that arrives in the wrong phase is
 * ignored, and a death blocks further turns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CardManager))]
public class CombatManager : MonoBehaviour
{
    private CardManager cardManager;

    [SerializeField] private bool useEnemySo = true; 

    [SerializeField] private GameObject playerPrefab;
    [SerializeField] private Transform playerPoint;

    [SerializeField] private Transform enemyPoint;
    [SerializeField] private CurrentEnemyRefSO enemyRef;
    [HideInInspector] public CombatPlayer player;
    [HideInInspector] public CombatEnemy enemy;

    [SerializeField] private HealthScriptableObject temporärHealthReferens;

    private GameObject enemyTestPrefab;

    private GameObject playerInstance;
    private GameObject enemyInstance;

    private CurrentGameState currentGameState;

    // Start a new game
    public void InitializeCombat(GameObject enemyPrefab)
    {
        // Setting Idle here is what lets StartPlayerTurn accept the first turn.
        currentGameState = CurrentGameState.Idle;

        // Create player
        playerInstance = Instantiate(playerPrefab, playerPoint);
        player = playerInstance.GetComponent<CombatPlayer>();
        
        // Create enemy
        enemyInstance = Instantiate(enemyPrefab, enemyPoint);
        enemy = enemyInstance.GetComponent<CombatEnemy>();
        // The enemy gets its player reference before any listener hears of the new game.
        enemy.player = player;

        // Notify all listeners that a new game has started
        CombatEvents.RaiseStartGame();

        //Start the first turn
        StartPlayerTurn();
    }

    // Handle game end
    private void CheckEndGame(CombatEntity combatEntity)
    {
        // This runs both from the death event and after each turn, and it does nothing while the
        // entity still has health.
        if (combatEntity.health.healthPoints > 0) 
            return;

        // A game already ended is not ended again, e.g. by a second death event.
        if (currentGameState is CurrentGameState.End)
            return;
        
        currentGameState = CurrentGameState.End;

        // Only an exact CombatPlayer counts as the player losing; any other entity type ends the
        // game as a win.
        if (combatEntity.GetType() == typeof(CombatPlayer))
        {
            CombatEvents.RaiseGameResults(false, combatEntity.name);
            StartCoroutine(EndGame(false));
        }
        else
        {
            CombatEvents.RaiseGameResults(true, combatEntity.name);
            StartCoroutine(EndGame(true));
        }
        
    }
    private IEnumerator EndGame(bool playerWon)
    {
        if (playerWon)
        {
            Debug.Log("Player Won");
        }
        else
        {
            PlayerAnimParamManager.SetPlayerAnimParam("Dead", true);
            Debug.Log("Player Lost");
        }
       
        yield return new WaitForSeconds(4.5f);
        // Idle only after the end pause, so no turn starts while the result shows.
        currentGameState = CurrentGameState.Idle;
       
        if (playerWon)
        {
            CombatEvents.RaiseEndGame();
        }
        else
        {
            // On a loss, the referenced health asset is refilled to its max before the card game
            // is deactivated.
            temporärHealthReferens.health = temporärHealthReferens.maxHealth;
            GameTransitionManager.Instance.DeactivateCardGame();
        }
        
    }

    // Start player turn
    private void StartPlayerTurn()
    {
        // Only the first turn or a turn after the enemy's end is accepted. After a death the state
        // is End, so the call from EndEnemyTurn does nothing.
        if (currentGameState is not CurrentGameState.Idle && currentGameState is not CurrentGameState.EnemyEndTurn) 
            return;
        
        currentGameState = CurrentGameState.PlayerTurn;

        CombatEvents.RaiseStartPlayerTurn();

        player.ResetMana();

        cardManager.RefreshCards();
    }

    // Handle end player turn
    private void EndPlayerTurn()
    {
        if (currentGameState is not CurrentGameState.PlayerTurn)
            return;
        
        currentGameState = CurrentGameState.PlayerEndTurn;
        if(AudioManager.Instance != null)
        {
            AudioManager.Instance.PlaySfxEndRound();
        }
        // Disable cards the cards enters the animation for the enemy turn
        cardManager.DisableCards();

        StartCoroutine(EndPlayerTurnSequence());
    }
    private IEnumerator EndPlayerTurnSequence()
    {
        var constructStatusEffects = FindStatusEffect.FindConstructEffects(player);
        
        for (int i = 0; i < constructStatusEffects.Count; i++)
        {
            // Each construct sequence finishes before the next one starts, and all of them finish
            // before the enemy is checked.
            yield return StartCoroutine(constructStatusEffects[i].ConstructSequence());
        }

        yield return new WaitForSeconds(0);
        CheckEndGame(enemy);
        // If CheckEndGame has just set the state to End, this call returns without starting the
        // enemy turn.
        StartEnemyTurn();
    }

    // Start enemy turn
    private void StartEnemyTurn()
    {
        if (currentGameState is not CurrentGameState.PlayerEndTurn)
            return;
        
        currentGameState = CurrentGameState.EnemyTurn;
        CombatEvents.RaiseStartEnemyTurn();

        enemy.StartActionSequence();
    }

    // Handle end enemy turn
    private void EndEnemyTurn()
    {
        if (currentGameState is not CurrentGameState.EnemyTurn)
            return;
        
        currentGameState = CurrentGameState.EnemyEndTurn;
        

        CheckEndGame(player);

        StartPlayerTurn();
    }

    void OnEnable()
    {
        // With useEnemySo off, combat waits for an outside call to InitializeCombat.
        if(useEnemySo)
        {
            InitializeCombat(enemyRef.currentEnemyPrefab);
        }
    }

    void OnDisable()
    {
        // Disabling destroys both combatants, and re-enabling with useEnemySo spawns new ones. The
        // event handlers stay subscribed the whole time, because only OnDestroy removes them.
        Destroy(playerInstance);
        Destroy(enemyInstance);
    }

    private void Awake()
    {
        // Awake runs before OnEnable, so cardManager is set before InitializeCombat reaches
        // RefreshCards.
        cardManager = gameObject.GetComponent<CardManager>();

        CombatEvents.OnEndPlayerTurn += EndPlayerTurn;
        CombatEvents.OnEndEnemyTurn += EndEnemyTurn;
        CombatEvents.OnDeath += CheckEndGame;
    }

    private void OnDestroy()
    {
        CombatEvents.OnEndPlayerTurn -= EndPlayerTurn;
        CombatEvents.OnEndEnemyTurn -= EndEnemyTurn;
        CombatEvents.OnDeath -= CheckEndGame;
    }

}
