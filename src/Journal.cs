using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the journal pages found so far. A page is found by a found item's journal entry or by an
/// Ink tag matching its pageTag.
/// </summary>
public class Journal : MonoBehaviour
{
    [SerializeField] private List<JournalPage> pages = new List<JournalPage>();

    private void Awake()
    {
        Interactable.OnJournalEntry += FindPage;
        DialogueSystem.OnLineObjectActivate += FindPage;
        UpdatePages();
    }

    private void OnDestroy()
    {
        Interactable.OnJournalEntry -= FindPage;
        DialogueSystem.OnLineObjectActivate -= FindPage;
    }

    private void FindPage(string key)
    {
        // As with the other tag listeners, only a lowercase pageTag can match.
        foreach (JournalPage page in pages)
        {
            if (key.ToLower().Equals(page.pageTag))
            {
                page.isFound = true;
            }
        }
        UpdatePages();
    }

    private void UpdatePages()
    {
        foreach (JournalPage page in pages)
        {
            page.pageObject.SetActive(page.isFound);
        }
    }
}
