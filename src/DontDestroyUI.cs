/*
 * Keeps one UI object alive across scene loads; any later copy destroys itself in Awake.
 */
using UnityEngine;

public class DontDestroyUI : MonoBehaviour
{
    public static DontDestroyUI instance;
    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void DestroyUI()
    {
        // Destroys the stored instance's object, whichever component this call is made on.
        Destroy(instance.gameObject);
    }
}
