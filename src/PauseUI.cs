using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Toggles the pause menu on pause input. Time and input are left running; DisableOnPause hides
/// what must stop.
/// </summary>
public class PauseUI : MonoBehaviour
{
    public static event Action<bool> OnPause;
    public static UnityAction QuitToMainMenu;

    [SerializeField] private GameObject pauseMenu;

    private bool paused;

    private void OnEnable()
    {
        InputManager.PauseEvent += TogglePause;
    }

    private void OnDisable()
    {
        InputManager.PauseEvent -= TogglePause;
    }

    /// <summary>
    /// Also the resume button's click.
    /// </summary>
    public void TogglePause()
    {
        paused = !paused;
        pauseMenu.SetActive(paused);
        OnPause?.Invoke(paused);
    }

    public void QuitGameToMainMenu()
    {
        QuitToMainMenu?.Invoke();
        SceneManager.LoadScene(0);
    }
}
