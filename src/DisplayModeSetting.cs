/*
 * Switches the display between CRT and emulator modes and restores the saved choice when the menu
 * starts. Each switch sets which checkmark, button and settings covers show, saves
 * SettingsPreferences.DisplayMode, toggles the CRT overlay and render texture, and requests a
 * resolution from that mode's saved aspect ratio. It also calls EmulatorEffectSettings so that
 * pixel-perfect only applies in emulator mode.
 */
using UnityEngine;

public class DisplayModeSetting : MonoBehaviour
{
    public GameObject CrtCheckCover;
    public GameObject CrtSettingsCover;
    public GameObject CrtButton;
    public GameObject EmulatorCheckCover;
    public GameObject EmulatorSettingsCover;
    public GameObject EmulatorButton;
    public EmulatorEffectSettings emsettings;

    // Start is called before the first frame update
    void Start()
    {
        // Start only restores state from the saved preferences; unlike the setters, it requests no
        // resolution.
        if (SettingsPreferences.DisplayMode == SettingsPreferences.VideoMode.CRTMode)
        {
            EmulatorCheckCover.SetActive(true);
            EmulatorButton.SetActive(false);
            EmulatorSettingsCover.SetActive(true);
            CrtButton.SetActive(true);
            CrtCheckCover.SetActive(false);
            CrtSettingsCover.SetActive(false);
            SettingsPreferences.DisplayMode = SettingsPreferences.VideoMode.CRTMode;
            CRTOverlayManager.Instance.SwapModeOn();
            // As in SetCRTDisplay, CRT mode uses the render texture with either ratio.
            if (SettingsPreferences.CRTRatio == SettingsPreferences.AspectRatio.Wide)
            {
                RenderTextureManager.Instance.EnableRenderTexture();
            }
            else if (SettingsPreferences.CRTRatio == SettingsPreferences.AspectRatio.Square)
            {
                RenderTextureManager.Instance.EnableRenderTexture();
            }

        }
        else
        {
            EmulatorCheckCover.SetActive(false);
            EmulatorButton.SetActive(true);
            EmulatorSettingsCover.SetActive(false);
            CrtButton.SetActive(false);
            CrtCheckCover.SetActive(true);
            CrtSettingsCover.SetActive(true);
            SettingsPreferences.DisplayMode = SettingsPreferences.VideoMode.EmulatorMode;

            if (SettingsPreferences.EmulatorRatio == SettingsPreferences.AspectRatio.Wide)
            {
                // For a wide emulator ratio only SetupCam is called here, because
                // EmulatorEffectSettings.Start enables the render texture in that case.
                CRTOverlayManager.Instance.SetupCam();
            }
            else
            {
                RenderTextureManager.Instance.DisableRenderTexture();
            }
            
        }
    }

    public void SetCRTDisplay()
    {
        EmulatorCheckCover.SetActive(true);
        EmulatorButton.SetActive(false);
        EmulatorSettingsCover.SetActive(true);
        CrtButton.SetActive(true);
        CrtCheckCover.SetActive(false);
        CrtSettingsCover.SetActive(false);

        // The saved pixel-perfect preference must be on and the mode must really change. Then
        // EnablePXPCamera(false) flips that component's own PXP flag off and leaves the saved
        // preference alone, so a later return to emulator mode can flip it back on. A repeat click
        // on the active mode does not flip it twice.
        if (SettingsPreferences.PXPCamera && SettingsPreferences.DisplayMode != SettingsPreferences.VideoMode.CRTMode)
        {
            emsettings.EnablePXPCamera(false);
        }

        SettingsPreferences.DisplayMode = SettingsPreferences.VideoMode.CRTMode;
        CRTOverlayManager.Instance.SwapModeOn();

        RenderTextureManager.Instance.EnableRenderTexture();

        // This runs after EnablePXPCamera, which requests 1152x1080, so the ratio's resolution is
        // requested last: 1440x1080 is 4:3 and 1152x1080 is about 1.07:1.
        if (SettingsPreferences.CRTRatio == SettingsPreferences.AspectRatio.Wide)
        {
            Screen.SetResolution(1440, 1080, true);
        }
        else if (SettingsPreferences.CRTRatio == SettingsPreferences.AspectRatio.Square)
        {
            Screen.SetResolution(1152, 1080, true);
        }
    }

    public void SetEmulatorDisplay()
    {
        EmulatorCheckCover.SetActive(false);
        EmulatorButton.SetActive(true);
        EmulatorSettingsCover.SetActive(false);
        CrtButton.SetActive(false);
        CrtCheckCover.SetActive(true);
        CrtSettingsCover.SetActive(true);

        // Mirrors the CRT check: coming from CRT with the preference on flips the PXP flag back
        // on.
        if (SettingsPreferences.PXPCamera && SettingsPreferences.DisplayMode != SettingsPreferences.VideoMode.EmulatorMode)
        {
            emsettings.EnablePXPCamera(false);
        }

        SettingsPreferences.DisplayMode = SettingsPreferences.VideoMode.EmulatorMode;
        CRTOverlayManager.Instance.SwapModeOff();

        // Wide keeps the render texture and square drops it, the same pairing that
        // ToggleAspectRatio uses.
        if (SettingsPreferences.EmulatorRatio == SettingsPreferences.AspectRatio.Wide)
        {
            RenderTextureManager.Instance.EnableRenderTexture();
            Screen.SetResolution(1440, 1080, true);
        }
        else if (SettingsPreferences.EmulatorRatio == SettingsPreferences.AspectRatio.Square)
        {
            RenderTextureManager.Instance.DisableRenderTexture();
            Screen.SetResolution(1152, 1080, true);
        }
    }
}
