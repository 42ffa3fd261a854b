using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GlitchEffect : MonoBehaviour
{

    private int Rnd;
    public GameObject Glitch;

    // Start is called before the first frame update
    IEnumerator Start()
    {
        Debug.Log(SettingsPreferences.GlitchTriggered);
        // The glitch can only show in CRT mode and at most once per run, because the flag is set
        // after the first pass.
        if ((SettingsPreferences.DisplayMode == SettingsPreferences.VideoMode.CRTMode) && !SettingsPreferences.GlitchTriggered)
        {
            // The int Range excludes 3, so Rnd is 1 or 2, a one in two chance.
            Rnd = Mathf.RoundToInt(Random.Range(1, 3));
            Debug.Log(Rnd);
            if (Rnd == 1)
            {
                yield return GlitchSet();
            }


        }
        SettingsPreferences.GlitchTriggered = true;

    }

    IEnumerator GlitchSet()
    {
        //glitch appear
        Glitch.SetActive(true);

        yield return new WaitForSeconds(0.4f);

        //glitch dissapear
        Glitch.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
