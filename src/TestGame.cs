/*
 * Starts a combat as soon as this object wakes, using a fixed enemy prefab.
 */
using UnityEngine;

public class TestGame : MonoBehaviour
{
    [SerializeField] private GameObject game;
    [SerializeField] private CombatManager combatManager;
    [SerializeField] private GameObject enemyPrefab;

    private void Awake()
    {
        // The game object is activated before combat is initialized with the prefab.
        game.SetActive(true);
        combatManager.InitializeCombat(enemyPrefab);
    }
}
