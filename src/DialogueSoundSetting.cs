/*
 * Mirrors the saved dialogue-sound flag. The cover shows while sounds are off, and each toggle
 * flips the flag, saves it and updates the cover.
 */
using UnityEngine;

public class DialogueSoundSetting : MonoBehaviour
{
    public GameObject cover;

    private bool sound = true;
    // Start is called before the first frame update
    void Start()
    {
        sound = SettingsPreferences.DialogueSounds;
        cover.SetActive(!sound);
    }

    public void ToggleDialogueSound()
    {
        cover.SetActive(sound);
        sound = !sound;
        SettingsPreferences.DialogueSounds = sound;
    }
}
