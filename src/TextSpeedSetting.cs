/*
 * Cycles the saved text speed through four labelled levels and stores the index 0–3 in
 * SettingsPreferences.TextSpeed.
 */
using TMPro;
using UnityEngine;

public class TextSpeedSetting : MonoBehaviour
{
    private string[] Speeds = { "slow", "normal", "fast", "fastest" };
    private int index = 1;
    public TMP_Text display;

    public void ChangeSpeed()
    {
        // After 3 the index wraps, so the order runs 1→2→3→0→1.
        if(index == 3)
        {
            index = 0;
        }
        else { index++; }

        display.text = Speeds[index];
        SettingsPreferences.TextSpeed = index;
    }

    void Start()
    {
        index = SettingsPreferences.TextSpeed;
        display.text = Speeds[index];
    }
    
}
