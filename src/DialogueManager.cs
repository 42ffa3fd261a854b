/*
 * Shows a Speech line by line in a dialogue box with a typewriter reveal. StartDialogue stores its
 * arguments in fields and runs three phases in order. SetupDialogue halts the player and places
 * and sizes the box and mask, LoopDialogueText reveals each line with punctuation pauses and waits
 * for input, and PackUpDialogue hides everything and releases the player. Update turns interact
 * presses into the Skip and Next flags that the loop polls.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{
    public static DialogueManager Instance;

    public static bool IsInDialogue = false;

    PlayerMovement PlayerScript;

    public GameObject DialogueBox;
    public RectTransform NameBox;
    public TMP_Text NameText;
    public TMP_Text DialogueText;
    public GameObject DialogueArrow;
    public GameObject SpriteMask;

    bool Skip = false;
    bool WaitingForInput = false;
    bool Next = false;
    Transform GlobalReference;
    Speech GlobalComponent;
    bool GlobalPlaySound;
    bool GlobalReEnablePlayer;

    /// <summary>
    /// Indexed by SettingsPreferences.TextSpeed, so that value must be 0 to 3. Higher indexes give
    /// shorter delays: at index 3 a plain letter waits 0.032 × 0.065 ≈ 0.002 seconds.
    /// </summary>
    float[] TextSpeedMultiplier = new float[4] { 0.5f, 0.25f, 0.125f, 0.065f };

    /// <summary>
    /// Holds 1 when the box is anchored at the top and -1 at the bottom, and flips the sign of the
    /// mask's offset.
    /// </summary>
    int BoxOnTop = 0;
    /// <summary>
    /// Read once when the component is created, so later changes to the setting aren't seen by this
    /// instance.
    /// </summary>
    bool PlayDialogueSounds = SettingsPreferences.DialogueSounds;

    void Start()
    {
        Instance = this;
        PlayerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>();
    }

    void Update()
    {
        // Presses made while paused are ignored rather than queued.
        if(InputManager.GamePaused) { return; }

        if(InputManager.InteractPressedThisFrame && IsInDialogue)
        {
            Skip = true;
        }

        // One press while waiting sets both Skip and Next. The loop clears Skip at the start of
        // each line, so that press doesn't also skip the next line.
        if (InputManager.InteractPressedThisFrame && WaitingForInput)
        {
            Next = true;
        }
    }

    public IEnumerator StartDialogue(Transform reference, Speech component, bool PlaySound, bool ReEnablePlayer)
    {
        GlobalReference = reference;
        GlobalComponent = component;
        GlobalPlaySound = PlaySound;
        GlobalReEnablePlayer = ReEnablePlayer;

        yield return SetupDialogue();
        yield return LoopDialogueText();
        yield return PackUpDialogue();
    }


    IEnumerator SetupDialogue()
    {
        IsInDialogue = true;
        // Incremented here and decremented in PackUpDialogue, so each dialogue adds exactly one
        // hold to the counter.
        PlayerMovement.HaltPlayer++;

        if (GlobalReference.position.y > gameObject.transform.position.y)
        {
            MoveBoxBottom();
        }
        else
        {
            MoveBoxTop();
        }


        //Sizes the mask based on how many lines the text has
        if (SettingsPreferences.TextPadding)
        {
            DialogueText.lineSpacing = 100f;
        }
        else
        {
            DialogueText.lineSpacing = 0;
        }

        // Only the first line is measured here, so the mask opens at that line's height before the
        // box appears.
        DialogueText.text = GlobalComponent.dialogue[0].Text;
        DialogueText.ForceMeshUpdate();

        float LineCount = DialogueText.textInfo.lineCount;

        if (!SettingsPreferences.TextPadding)
        {
            // Line counts are made even. Without padding, 3 lines become ceil(1.5) × 2 = 4. With
            // padding each line takes two, so 3 lines become 6.
            LineCount = Mathf.Ceil(LineCount / 2) * 2;
        }
        else
        {
            LineCount *= 2;
        }

        SpriteMask.transform.localScale = new Vector3(SpriteMask.transform.localScale.x, LineCount + 4, SpriteMask.transform.localScale.z);
        // The offset is 15 units minus half the count plus 4, signed by BoxOnTop. At the top with
        // LineCount 4 that is 15 − (2 + 4) = 9; at the bottom it is −9.
        SpriteMask.transform.localPosition = new Vector3(0, (15) * BoxOnTop + (LineCount / 2 + 4) * (BoxOnTop * -1), 0);

        SpriteMask.SetActive(true);

        if (GlobalPlaySound)
        {
            MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayLowBeep());
        }

        yield return new WaitForSeconds(0.25f);

        DialogueBox.SetActive(true);
    }

    IEnumerator LoopDialogueText()
    {
        bool CheckForPeriod = false;
        for (int i = 0; i <= GlobalComponent.dialogue.Length - 1; i++)
        {
            Skip = false;

            conversation CurrentLine = GlobalComponent.dialogue[i];

            DialogueBox.GetComponent<Image>().color = CurrentLine.Bordercolour;

            // Checks if the current line has a name
            if (CurrentLine.name != "")
            {
                NameBox.gameObject.SetActive(true);
                // The width is the name length plus 2 units, so a three-letter name gives 5.
                NameBox.sizeDelta = new Vector2(CurrentLine.name.Length + 2, NameBox.sizeDelta.y);
            }
            else
            {
                NameBox.gameObject.SetActive(false);
            }

            //sets up the text
            NameText.text = CurrentLine.name;
            DialogueText.text = CurrentLine.Text;

            DialogueText.ForceMeshUpdate();
            float LineCount = DialogueText.textInfo.lineCount;

            if (!SettingsPreferences.TextPadding)
            {
                LineCount = Mathf.Ceil(LineCount / 2) * 2;
            }
            else
            {
                LineCount *= 2;
            }

            // The full text is set and measured first, then revealed by raising
            // maxVisibleCharacters, so the line count doesn't change while typing.
            DialogueText.maxVisibleCharacters = 0;
            DialogueBox.GetComponent<RectTransform>().sizeDelta = new Vector2(DialogueBox.GetComponent<RectTransform>().sizeDelta.x, LineCount + 4);

            SpriteMask.transform.localScale = new Vector3(SpriteMask.transform.localScale.x, LineCount + 3.8f, SpriteMask.transform.localScale.z);
            SpriteMask.transform.localPosition = new Vector3(0, (15) * BoxOnTop + (LineCount / 2 + 4) * (BoxOnTop * -1), 0);

            foreach (char letter in CurrentLine.Text.ToCharArray())
            {
                // Skip is checked before each letter, so a press shows the rest of the line at
                // once and ends the letter loop.
                if (Skip == true)
                {
                    DialogueText.maxVisibleCharacters = CurrentLine.Text.ToCharArray().Length;
                    CheckForPeriod = false;
                    Skip = false;
                    break;
                }

                if (PlayDialogueSounds)
                {
                }
                

                // After '.', '?', '!' or '-' sets CheckForPeriod, a following space or '.' waits
                // 0.22 × multiplier, and any other character clears the flag without waiting. Each
                // wait comes before its letter is revealed. In "Hi. Yes" the space after the
                // period gets the long pause, and 'Y' appears with no delay.
                if (CheckForPeriod && letter == ' ')
                {
                    yield return new WaitForSeconds(0.22f * TextSpeedMultiplier[SettingsPreferences.TextSpeed]);
                }
                else if (CheckForPeriod && letter == '.')
                {
                    yield return new WaitForSeconds(0.22f * TextSpeedMultiplier[SettingsPreferences.TextSpeed]);
                }
                else
                {
                    switch (letter)
                    {
                        case '.' when !CheckForPeriod:
                        case '?' when !CheckForPeriod:
                        case '!' when !CheckForPeriod:
                        case '-' when !CheckForPeriod:
                            CheckForPeriod = true;
                            break;

                        default:
                            if (letter == ',')
                            {
                                yield return new WaitForSeconds(0.15f * TextSpeedMultiplier[SettingsPreferences.TextSpeed]);
                            }
                            else if (CheckForPeriod)
                            {
                                CheckForPeriod = false;
                            }
                            else
                            {
                                yield return new WaitForSeconds(0.032f * TextSpeedMultiplier[SettingsPreferences.TextSpeed]);
                            }
                            break;

                    }
                }

                DialogueText.maxVisibleCharacters++;

                yield return new WaitUntil(() => InputManager.GamePaused == false);
            }


            DialogueArrow.SetActive(true);


            WaitingForInput = true;
            // The 0.2 second wait runs before Next is cleared, so presses made during it are
            // dropped.
            yield return new WaitUntil(() => Next == true);
            yield return new WaitForSeconds(0.2f);
            Next = false;
            WaitingForInput = false;
            DialogueArrow.SetActive(false);

        }
    }

    IEnumerator PackUpDialogue()
    {
        DialogueBox.SetActive(false);

        // The mask stays up 0.25 seconds after the box hides, the same delay SetupDialogue uses
        // before showing the box.
        yield return new WaitForSeconds(0.25f);
        SpriteMask.SetActive(false);
        PlayerMovement.HaltPlayer--;
        IsInDialogue = false;

    }

    void MoveBoxTop()
    {
        DialogueBox.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1);
        DialogueBox.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1);
        DialogueBox.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1);
        DialogueBox.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -2, 0);

        BoxOnTop = 1;
    }

    void MoveBoxBottom()
    {
        DialogueBox.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0);
        DialogueBox.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0);
        DialogueBox.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0);
        DialogueBox.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 2, 0);

        SpriteMask.transform.localPosition = new Vector3(SpriteMask.transform.localPosition.x, 30);

        BoxOnTop = -1;
    }
}
