using System;
using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Types a dialogue line into its text box a few characters at a time.
/// </summary>
public class TypewriterEffect : MonoBehaviour
{
    [Tooltip("How many characters are typed per second, in scaled time.")]
    public float charactersPerSecond = 20;
    [SerializeField] private TextMeshProUGUI textBox;
    [Tooltip("Called for each character typed, e.g. DialogueVocal.Play.")]
    [SerializeField] private CharUnityEvent onCharacterTyped = new CharUnityEvent();

    public static event Action OnTypewriterStop;

    private string currentLine = "";
    private bool isTyping;

    public bool IsTyping()
    {
        return isTyping;
    }

    public void TypeLine(string line)
    {
        StopAllCoroutines();
        currentLine = line;
        StartCoroutine(Type());
    }

    private IEnumerator Type()
    {
        isTyping = true;
        textBox.text = "";
        float charactersDue = 0;
        int typed = 0;

        while (typed < currentLine.Length)
        {
            yield return null;
            // The speed is read each frame, so a speed tag takes effect on the line it is on.
            charactersDue += Time.deltaTime * charactersPerSecond;
            while (typed < currentLine.Length && typed < charactersDue)
            {
                textBox.text += currentLine[typed];
                onCharacterTyped.Invoke(currentLine[typed]);
                typed++;
            }
        }

        StopTyping();
    }

    public void ShowWholeLine()
    {
        StopAllCoroutines();
        textBox.text = currentLine;
        StopTyping();
    }

    private void StopTyping()
    {
        isTyping = false;
        OnTypewriterStop?.Invoke();
    }
}
