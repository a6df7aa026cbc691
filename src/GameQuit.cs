/*
 * Ends the running application when QuitGame is called; editor play mode ignores the call.
 */
using UnityEngine;

public class GameQuit : MonoBehaviour
{
    public void QuitGame()
    {
        Application.Quit();
    }
}
