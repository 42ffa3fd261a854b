/*
 * Each test starts a dialogue through Begin, which builds the managers and gives a speaker at a
 * chosen position a Speech with the given lines. Begin calls DialogueManager.StartDialogue
 * directly and waits at most one second for the box to show. The tests then measure the typing
 * gaps, the box's anchor and pivot, the name box, and the box height.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules DialogueManager types, places and sizes its box by.</summary>
public class DialogueRuleTests : GameTest
{
    void Begin(Vector3 speakerAt, params conversation[] lines)
    {
        BuildManagers();
        var speaker = Make("Speaker", speakerAt);
        var speech = speaker.AddComponent<Speech>();
        speech.dialogue = lines;
        Engine.Frame();
        Dialogue.StartCoroutine(Dialogue.StartDialogue(speaker.transform, speech, true, true));
        Assert.True(Engine.RunUntil(() => Dialogue.DialogueBox.activeSelf, 1));
    }

    static conversation Line(string text, string name = "Guide") => new conversation { Text = text, name = name };

    [Fact]
    public void TypingPausesAfterSentencePunctuationAndCommas()
    {
        // "Hi. Yo, go" is 10 characters long, so the wait below ends once the whole line is shown.
        Begin(new Vector3(0, 3), Line("Hi. Yo, go"));
        var shownAt = new List<float>();
        // shownAt[n] holds the frame time when n characters were first shown, and the while loop
        // fills every count reached. Characters that appear in the same frame therefore share one
        // time, and their gap is 0.
        Assert.True(Engine.RunUntil(() =>
        {
            while (shownAt.Count <= Shown.Length) shownAt.Add(Time.time);
            return Shown.Length == 10;
        }, 2));
        float Gap(int count) => shownAt[count] - shownAt[count - 1];

        // An ordinary letter comes one engine step after the last one, compared to 4 decimal
        // places.
        Assert.Equal(Engine.Step, Gap(2), 4);
        // "." itself waits nothing; the space after it waits 0.22 s scaled by the normal speed, 0.25.
        Assert.Equal(0, Gap(3));
        Assert.InRange(Gap(4), 0.055f, 0.07f);
        // The letter right after the pause shows at once.
        Assert.Equal(0, Gap(5));
        // Gap(7) is the step that shows the comma; its lower bound 0.0375 is 0.15 s at the same
        // 0.25 scale.
        Assert.InRange(Gap(7), 0.0375f, 0.05f);
    }

    [Theory]
    [InlineData(3f, 0f)]
    [InlineData(-10f, 1f)]
    public void TheBoxSitsOnTheSideAwayFromTheSpeaker(float speakerY, float anchorY)
    {
        // A speaker above, at y 3, needs anchor and pivot y 0, the bottom; one far below, at y
        // -10, needs 1, the top.
        Begin(new Vector3(0, speakerY), Line("Hi."));
        RectTransform box = Dialogue.DialogueBox.GetComponent<RectTransform>();
        Assert.Equal(anchorY, box.anchorMin.y);
        Assert.Equal(anchorY, box.pivot.y);
    }

    [Fact]
    public void TheNameBoxFitsTheNameAndHidesForANamelessLine()
    {
        Begin(new Vector3(0, 3), Line("Hi.", "Bob"), Line("...", ""));
        Assert.True(Dialogue.NameBox.gameObject.activeSelf);
        // The width 5 is the value the test expects for the three-letter name "Bob".
        Assert.Equal(5, Dialogue.NameBox.sizeDelta.x);

        // The second line's empty name must hide the name box within 3 s of play and leave the
        // name text empty.
        Assert.True(PlayUntil(() => !Dialogue.NameBox.gameObject.activeSelf, 3));
        Assert.Equal("", Dialogue.NameText.text);
    }

    [Theory]
    [InlineData(false, 4f)]
    [InlineData(true, 6f)]
    public void TextPaddingDoublesTheLineCountElseRoundsItUpToEven(bool padding, float lines)
    {
        SettingsPreferences.TextPadding = padding;
        string word = new string('a', 30);
        // Three 30-letter words make 92 characters. The expected 4 and 6 fit three lines of text,
        // rounded up to even or doubled, and the box height adds 4, giving 8 or 10.
        Begin(new Vector3(0, 3), Line(word + " " + word + " " + word));

        Assert.Equal(padding ? 100 : 0, Dialogue.DialogueText.lineSpacing);
        Assert.Equal(lines + 4, Dialogue.DialogueBox.GetComponent<RectTransform>().sizeDelta.y);
    }
}
