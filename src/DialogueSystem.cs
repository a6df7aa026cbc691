using System;
using System.Collections.Generic;
using Ink.Runtime;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Plays the scene's Ink story line by line. There is one story per scene, shared by every
/// interactable, so functions bound on it reach the dialogue that runs.
/// </summary>
public class DialogueSystem : MonoBehaviour
{
    public static DialogueSystem sceneDialogueSystem;
    public static Story story;

    [Tooltip("The scene's Ink story.")]
    [SerializeField] private TextAsset inkStory;
    [SerializeField] private GameObject dialoguePanel;
    [SerializeField] private TypewriterEffect typewriter;

    public UnityEvent onDialogueEnd = new UnityEvent();

    public static event Action<string> OnLineObjectActivate;
    public static event Action<string, string> OnLineTagPair;
    public static event Action<int, int> OnLineVoiceline;

    private bool isTalking;
    private bool wasInteractPressed;
    private int lineNumber;

    private void Awake()
    {
        sceneDialogueSystem = this;
        story = new Story(inkStory.text);
        dialoguePanel.SetActive(false);
    }

    /// <summary>
    /// One argument, so an interactable's InteractionEvent can call it with its knot.
    /// </summary>
    public void StartDialogue(string knot)
    {
        dialoguePanel.SetActive(true);
        story.ChoosePathString(knot);
        isTalking = true;
        lineNumber = 0;
        // The press that started the dialogue must not skip its first line.
        wasInteractPressed = InputManager.IsInteractPressed;
        ContinueDialogue();
    }

    private void Update()
    {
        if (!isTalking) return;

        if (InputManager.IsInteractPressed && !wasInteractPressed)
        {
            ContinueDialogue();
        }
        wasInteractPressed = InputManager.IsInteractPressed;
    }

    /// <summary>
    /// Also called by the continue button. A line still typing is shown whole first.
    /// </summary>
    public void ContinueDialogue()
    {
        if (typewriter.IsTyping())
        {
            typewriter.ShowWholeLine();
            return;
        }

        if (!story.canContinue)
        {
            ExitDialogue();
            return;
        }

        string line = story.Continue().Trim();
        // A function bound on the story, such as StartDig, may have ended the dialogue.
        if (!isTalking) return;
        if (line.Length == 0 && !story.canContinue)
        {
            ExitDialogue();
            return;
        }

        lineNumber++;
        RaiseTags(story.currentTags);
        typewriter.TypeLine(line);
    }

    private void RaiseTags(List<string> tags)
    {
        foreach (string tag in tags)
        {
            string[] pair = tag.Split(':');
            if (pair.Length < 2)
            {
                OnLineObjectActivate?.Invoke(tag.Trim());
                continue;
            }

            string key = pair[0].Trim();
            string value = pair[1].Trim();
            OnLineTagPair?.Invoke(key, value);
            if (key == "voiceline")
            {
                OnLineVoiceline?.Invoke(int.Parse(value), lineNumber);
            }
        }
    }

    public void ExitDialogue()
    {
        isTalking = false;
        dialoguePanel.SetActive(false);
        onDialogueEnd?.Invoke();
    }
}
