/*
 * Hides this game object while the game is paused and brings it back on resume. It stays
 * subscribed to PauseUI.OnPause from Awake to OnDestroy, so the handler still runs while the
 * object is inactive. On pause it copies the listed Animator bools into a dictionary before
 * deactivating. On resume it writes them back after reactivating, then empties the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DisableOnPause : MonoBehaviour
{
    [Tooltip("Possible animation bool-parameters that should persist between disables & enables of this game-object.")]
    public List<string> SaveAnimParams;
    
    private Dictionary<string, bool> parameters;

    private Animator animator; 
    private void Awake()
    {
        PauseUI.OnPause += GamePaused;

        animator = gameObject.GetComponent<Animator>();
        parameters = new Dictionary<string, bool>();
    }

    private void GamePaused(bool paused)
    {
        // Capture runs before SetActive(false) so it reads the live values.
        if (paused && SaveAnimParams.Count != 0)
        {
            GetParameters();
        }
        
        gameObject.SetActive(!paused);
        
        // Restore runs only after SetActive(true), so the re-enabled Animator gets the saved
        // values.
        if (!paused && parameters.Count != 0)
        {
            SetParameters();
        }
    }
    
    private void GetParameters()
    {
        foreach (string param in SaveAnimParams)
        {
            // Add throws on a key already present, so a name listed twice fails.
            parameters.Add(param, animator.GetBool(param));
        }
    }

    private void SetParameters()
    {
        foreach (KeyValuePair<string, bool> param in parameters)
        {
            animator.SetBool(param.Key, param.Value);
        }
        parameters.Clear();
    }
    
    private void OnDestroy()
    {
        PauseUI.OnPause -= GamePaused;
    }
}
