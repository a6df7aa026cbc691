/*
 * Asset that stores the player's health across scenes. It refills health to maxHealth on a combat
 * loss, on quitting to the main menu, and on a scene-load reset. Each refill raises the static
 * healthChanged event so listeners can redraw.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(fileName = "Data", menuName = "Scriptables/Health", order = 1)]
public class HealthScriptableObject : ScriptableObject
{
    public int maxHealth;
    public int health;

    public static UnityAction healthChanged;

    private void OnEnable()
    {
        // Handlers are attached whenever the asset is enabled, not tied to any scene object.
        CombatEvents.OnGameResults += ResetHealthBuild;
        PauseUI.QuitToMainMenu += ResetHealthBuildQuit;
        SceneIndexLoader.SceneLoadPlayerReset += ResetHealthBuildQuit;
    }

    private void OnDisable()
    {
        CombatEvents.OnGameResults -= ResetHealthBuild;
        PauseUI.QuitToMainMenu -= ResetHealthBuildQuit;
        SceneIndexLoader.SceneLoadPlayerReset -= ResetHealthBuildQuit;
    }
    
    private void ResetHealthBuild(bool won, string ignore)
    {
        // A win keeps the current health; only a loss refills it.
        if (won == false)
        {
            health = maxHealth;
            healthChanged?.Invoke();
        }
    }

    private void ResetHealthBuildQuit()
    {
        health = maxHealth;
        healthChanged?.Invoke();
    }
}
