/*
 * Static helpers that write typed values to PlayerPrefs under a key and read them back, logging
 * each access. Keys written through SaveKey are tracked so ClearKeys can delete just those.
 */
using System.Collections.Generic;
using UnityEngine;

public class SavingPersistence : MonoBehaviour
{
    /// <summary>
    /// Holds only keys saved since the game started, so ClearKeys skips keys from an earlier run
    /// unless they are saved again; GetKey does not add to it.
    /// </summary>
    public static HashSet<string> SavedKeys = new HashSet<string>();

    public static void SaveKey(int value, string key)
    {
        SavedKeys.Add(key);
        PlayerPrefs.SetInt(key, value);

        Debug.Log($"<i>Tag <color=green>[{key}]</color> has been saved to PlayerPrefs.</i>");
    }

    public static void SaveKey(float value, string key)
    {
        SavedKeys.Add(key);
        PlayerPrefs.SetFloat(key, value);

        Debug.Log($"<i>Tag <color=green>[{key}]</color> has been saved to PlayerPrefs.</i>");
    }

    public static void SaveKey(string value, string key)
    {
        SavedKeys.Add(key);
        PlayerPrefs.SetString(key, value);

        Debug.Log($"<i>Tag <color=green>[{key}]</color> has been saved to PlayerPrefs.</i>");
    }

    public static void SaveKey(bool value, string key)
    {
        SavedKeys.Add(key);

        // Stored as 1 or 0, since PlayerPrefs has no bool type.
        if (value) PlayerPrefs.SetInt(key, 1);
        else PlayerPrefs.SetInt(key, 0);

        Debug.Log($"<i>Tag <color=green>[{key}]</color> has been saved to PlayerPrefs.</i>");
    }


    public static void GetKey(out bool value, string key)
    {
        // Only a stored 1 reads as true; a missing key falls back to 0 and reads false.
        if (PlayerPrefs.GetInt(key, 0) == 1) value = true;
        else value = false;

        Debug.Log($"<i>Tag <color=green>[{key}]</color> has been loaded from PlayerPrefs.</i>");
    }

    public static void GetKey(out string value, string key)
    {
        // A missing key yields a single space, not an empty string.
        value = PlayerPrefs.GetString(key, " ");

        Debug.Log($"<i>Tag <color=green>[{key}]</color> has been loaded from PlayerPrefs.</i>");
    }

    public static void GetKey(out int value, string key)
    {
        // Missing int and float keys both default to 1.
        value = PlayerPrefs.GetInt(key, 1);

        Debug.Log($"<i>Tag <color=green>[{key}]</color> has been loaded from PlayerPrefs.</i>");
    }

    public static void GetKey(out float value, string key)
    {
        value = PlayerPrefs.GetFloat(key, 1f);

        Debug.Log($"<i>Tag <color=green>[{key}]</color> has been loaded from PlayerPrefs.</i>");
    }

    /// <summary>
    /// Resets all saved keys in PlayerPrefs.
    /// </summary>
    public static void ClearKeys()
    {
        // Deletes only keys in SavedKeys; other PlayerPrefs entries are left alone.
        foreach (var key in SavedKeys)
        {
            PlayerPrefs.DeleteKey(key);
        }
        SavedKeys.Clear();
    }
}
