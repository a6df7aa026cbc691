/*
 * Quits the application on the frame the configured key is pressed; inside the Unity editor,
 * Application.Quit has no effect.
 */
using UnityEngine;

public class QuitGameOnKeypress : MonoBehaviour
{
    public KeyCode key = KeyCode.Escape;
    
    void Update()
    {
        if (Input.GetKeyDown(key))
        {
            Application.Quit();
        }
    }
}
