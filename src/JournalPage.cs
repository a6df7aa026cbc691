/*
 * Serializable record pairing a journal page object with the tag that marks it found and its
 * visibility flag.
 */
using UnityEngine;

[System.Serializable]
public class JournalPage
{
    [Tooltip("The gameobject of the page to reference to")]
    public GameObject pageObject;
    [Tooltip("The specific tag to call in Ink to tell the page that it's been found")]
    public string pageTag;
    [Tooltip("Should this page be visible? Toggle this in the inspector if it should always be visible")]
    public bool isFound;
}
