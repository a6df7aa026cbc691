using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine;

/// <summary>
/// Loads another scene. Handles player moving into 'next room', and applies behaviour for reloading the scene.
/// </summary>
public class SceneIndexLoader : MonoBehaviour
{
    // If true, new scene will be loaded at a position depending on which door the player come through.
    public bool ShouldResetPlayer;

    //Stores all methods that should be called on a scene loading.
    public static UnityAction SceneLoadPlayerReset;

    /// <summary>
    /// Loads a scene.
    /// </summary>
    /// <param name="index"> Index number for the scene. See the Scenes folder. </param>
    public void LoadSceneIndex(int index)
    {
        //Only reset player if this should use value from last scene.
        if (ShouldResetPlayer)
        {
            // Listeners run before the scene is loaded, while the current scene still exists.
            SceneLoadPlayerReset?.Invoke();
        }

        // Loads by build index, replacing the current scene.
        SceneManager.LoadScene(index);
    }
}
