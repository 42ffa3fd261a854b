using UnityEngine;
using UnityEngine.Rendering.Universal;
using TMPro;

public class EmulatorEffectSettings : MonoBehaviour
{
    public TMP_Text aspect;

    /// <summary>
    /// Holds this screen's copy of the emulator ratio; ToggleAspectRatio keeps it in step with the
    /// preference.
    /// </summary>
    private SettingsPreferences.AspectRatio Ratio;
    /// <summary>
    /// Starts on only where Start applies pixel-perfect (saved on, outside CRT mode), so the first
    /// EnablePXPCamera call flips it from what the camera shows.
    /// </summary>
    private bool PXP;

    public GameObject PXPCover;
    private PixelPerfectCamera PXPCam;

    // Start is called before the first frame update
    void Start()
    {
        PXPCam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<PixelPerfectCamera>();
        bool pxp = SettingsPreferences.PXPCamera;
        PXP = pxp && SettingsPreferences.DisplayMode != SettingsPreferences.VideoMode.CRTMode;
        PXPCover.SetActive(!pxp);
        
        //pxpsettings
        if (pxp)
        {
            // StretchFill in CRT mode and Windowbox otherwise when pixel-perfect is saved on.
            if (SettingsPreferences.DisplayMode == SettingsPreferences.VideoMode.CRTMode)
            {
                PXPCam.cropFrame = PixelPerfectCamera.CropFrame.StretchFill;
            }
            else
            {
                PXPCam.cropFrame = PixelPerfectCamera.CropFrame.Windowbox;
            }
        }
        else if (!pxp)
        {
            PXPCam.cropFrame = PixelPerfectCamera.CropFrame.StretchFill;
        }

        //aspect
        Ratio = SettingsPreferences.EmulatorRatio;
        if(Ratio == SettingsPreferences.AspectRatio.Square)
        {
            // 1152/1080 is about 1.07, shown for the square ratio.
            aspect.text = "1.07:1";
        }
        else
        {
            aspect.text = "4:3";
            if(SettingsPreferences.DisplayMode == SettingsPreferences.VideoMode.EmulatorMode)
            {
                RenderTextureManager.Instance.EnableRenderTexture();
            }
        }
        
    }

    /// <summary>
    /// Flips the pixel-perfect camera; setpreference false changes the view without saving it.
    /// </summary>
    public void EnablePXPCamera(bool setpreference)
    {
        // Pixel-perfect is only used with the square ratio, so turning it on from wide first
        // switches to square.
        if (Ratio == SettingsPreferences.AspectRatio.Wide && !PXP)
        {
            ToggleAspectRatio();
        }
        // The cover is shown when pixel-perfect is off, so it takes the old value before the flip.
        PXPCover.SetActive(PXP);
        PXP = !PXP;
        if (PXP)
        {
            PXPCam.cropFrame = PixelPerfectCamera.CropFrame.Windowbox;
        }
        else if (!PXP)
        {
            PXPCam.GetComponent<PixelPerfectCamera>().cropFrame = PixelPerfectCamera.CropFrame.StretchFill;
        }
        if (setpreference)
        {
            SettingsPreferences.PXPCamera = PXP;
            Debug.Log("Saved preference: " + PXP);
        }
        // Pixel-perfect always ends on the square 1152x1080 resolution.
        Screen.SetResolution(1152, 1080, true);

    }

    public void ToggleAspectRatio()
    {
        //squre to wide, set everything up for wide display
        if(Ratio == SettingsPreferences.AspectRatio.Square)
        {
            
            Ratio = SettingsPreferences.AspectRatio.Wide;
            aspect.text = "4:3";
            SettingsPreferences.EmulatorRatio = SettingsPreferences.AspectRatio.Wide;

            //PXP settings
            PXPCam.cropFrame = PixelPerfectCamera.CropFrame.StretchFill;
            // Wide drops pixel-perfect and saves that, so the two are never on together.
            PXP = false;
            PXPCover.SetActive(true);
            SettingsPreferences.PXPCamera = false;

            //i dont see any reason to disable the the render texture, as this improves the visuals of the game
            //in both cases
            RenderTextureManager.Instance.EnableRenderTexture();
            Screen.SetResolution(1440, 1080, true);
        }
        else
        {
            Ratio = SettingsPreferences.AspectRatio.Square;
            aspect.text = "1.07:1";
            SettingsPreferences.EmulatorRatio = SettingsPreferences.AspectRatio.Square;
            RenderTextureManager.Instance.DisableRenderTexture();
            Screen.SetResolution(1152, 1080, true);
        }
        
    }
}
