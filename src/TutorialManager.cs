/*
 * Each frame shows only the pop-up at the current index and hides the rest; the object disables
 * itself after the last pop-up or on skip.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public GameObject[] popUps;
    private int popUpIndex = 0;

    private void Update()
    {
        for (int i = 0; i < popUps.Length; i++)
        {
            if (i == popUpIndex)
            {
                popUps[i].SetActive(true);
            }
            else
            {
                popUps[i].SetActive(false);
            }
        }
    }

    public void NextPopup()
    {
        popUpIndex++;
        
        // Index equal to Length means past the end, e.g. three pop-ups reach 3 after the third.
        if (popUpIndex == popUps.Length)
        {
            gameObject.SetActive(false);
        }
    }

    public void PrevPopup()
    {
        popUpIndex--;
    }

    public void SkipPopup()
    {
        popUpIndex = 15;
        gameObject.SetActive(false);
    }
}
