/*
 * Shows the saved text-padding flag. The cover shows while padding is off and the test object only
 * while it is on; each toggle flips the flag, saves it and updates both.
 */
using UnityEngine;

public class TextPaddingSettings : MonoBehaviour
{
    public GameObject cover;
    public GameObject test;

    private bool padding;
    // Start is called before the first frame update
    void Start()
    {
        padding = SettingsPreferences.TextPadding;
        cover.SetActive(!padding);
        test.SetActive(padding);
    }

    public void ToggleTextPadding()
    {
        cover.SetActive(padding);
        padding = !padding;
        SettingsPreferences.TextPadding = padding;
        test.SetActive(padding);
    }
}
