/*
 * Builds a dialogue panel with a typewriter in the battle scene and feeds it a two-line Ink story.
 * Every line-tag event and the end event go into one list, so each test can check both the events
 * and their order.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// DialogueSystem and TypewriterEffect on a minimal dialogue object.
/// </summary>
public class DialogueTests : GameTest
{
    /// <summary>
    /// Each test binds StartDig itself before the story runs past the ~ line.
    /// </summary>
    private const string StoryText = @"EXTERNAL StartDig()
=== talk ===
# portrait
Hello there. # speaker: Mage # voiceline: 2
~ StartDig()
Second line. #voiceline:1
-> END
";

    private readonly DialogueSystem dialogue;
    private readonly GameObject panel;
    private readonly TMPro.TextMeshProUGUI lineText;
    private readonly List<string> events = new List<string>();

    public DialogueTests()
    {
        Boot("battle");
        GameObject root = Kit.Root("Dialogue");
        panel = Kit.Obj("Panel", root.transform);
        lineText = Kit.Text("Line", panel.transform);
        TypewriterEffect typewriter = Kit.Obj("Typewriter", panel.transform).Add<TypewriterEffect>().Set("textBox", lineText);
        dialogue = root.Add<DialogueSystem>()
            .Set("inkStory", new TextAsset(StoryText))
            .Set("dialoguePanel", panel)
            .Set("typewriter", typewriter);
        root.SetActive(true);
        // The handlers go on static events. GameTest restores static fields before every test, so
        // handlers added by earlier tests are gone.
        DialogueSystem.OnLineObjectActivate += tag => events.Add("activate " + tag);
        DialogueSystem.OnLineTagPair += (key, value) => events.Add($"pair {key}={value}");
        DialogueSystem.OnLineVoiceline += (dialogueNumber, line) => events.Add($"voiceline {dialogueNumber} line {line}");
        dialogue.onDialogueEnd.AddListener(() => events.Add("end"));
    }

    [Fact]
    public void TagsAreRoutedAndVoicelinesNumberedByLine()
    {
        dialogue.StartDialogue("talk");
        // StartDialogue already reports the first line's tags. The bare tag is reported as an
        // activation and each key: value tag as a pair. The voiceline value 2 is reported with
        // line number 1.
        Assert.Equal(new[] { "activate portrait", "pair speaker=Mage", "pair voiceline=2", "voiceline 2 line 1" }, events);

        // Binding here is still in time, because the call only runs once the story continues past
        // the first line.
        DialogueSystem.story.BindExternalFunction("StartDig", () => events.Add("dig"));
        Run("wait 2");
        Assert.Equal("Hello there.", lineText.text);
        dialogue.ContinueDialogue();
        // Index 4 skips the first line's four events. The second line is counted as 2, and
        // #voiceline:1 without a space parses like the spaced form.
        Assert.Equal(new[] { "dig", "pair voiceline=1", "voiceline 1 line 2" }, events.GetRange(4, 3));
    }

    [Fact]
    public void APressWhileTypingShowsTheLineAndTheLastPressEnds()
    {
        DialogueSystem.story.BindExternalFunction("StartDig", () => { });
        dialogue.StartDialogue("talk");
        Assert.True(panel.activeSelf);
        Run("wait 0.1");
        Assert.NotEqual("Hello there.", lineText.text);

        // A press while the typewriter is mid-line completes the line instead of advancing.
        dialogue.ContinueDialogue();
        Assert.Equal("Hello there.", lineText.text);
        dialogue.ContinueDialogue();
        Run("wait 2");
        Assert.Equal("Second line.", lineText.text);
        Assert.DoesNotContain("end", events);

        // With the story at -> END, this third press raises onDialogueEnd and hides the panel.
        dialogue.ContinueDialogue();
        Assert.Contains("end", events);
        Assert.False(panel.activeSelf);
    }
}
