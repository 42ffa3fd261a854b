/*
 * Applies the CRT display options to a render camera. It turns on post-processing and the render
 * texture, sets a full-screen resolution, picks the camera's renderer from the scanline setting
 * and toggles the glass and barrel-distortion overlays. Start only runs this setup in CRT mode,
 * and SwapModeOn runs it again. Menus can flip single effects through the setters, while
 * SwapModeOff falls back to renderer 0 with post-processing and both overlays off.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

public class CRTOverlayManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it points at the most recently started instance.
    /// </summary>
    public static CRTOverlayManager Instance;

    public GameObject Glass;
    public GameObject Distortion;

    public GameObject RTCam;

    public void Start()
    {
        Instance = this;

        if(SettingsPreferences.DisplayMode == SettingsPreferences.VideoMode.CRTMode)
        {
        SetupCam();
        }


    }
    
    public void SetupCam()
    {
        RTCam.GetComponent<UniversalAdditionalCameraData>().renderPostProcessing = true;

        RenderTextureManager.Instance.EnableRenderTexture();

        if(SettingsPreferences.CRTRatio == SettingsPreferences.AspectRatio.Wide)
        {
            Screen.SetResolution(1440, 1080, true);
        }
        else
        {
            Screen.SetResolution(1152, 1080, true);
        }

        if (SettingsPreferences.Scanlines)
        {
            // The numbers are indices into the camera's URP renderer list: 1 with scanlines and 2
            // without. SetScanlines uses the same mapping.
            RTCam.GetComponent<UniversalAdditionalCameraData>().SetRenderer(1);
        }

        else
        {
         RTCam.GetComponent<UniversalAdditionalCameraData>().SetRenderer(2);
        }

        Glass.SetActive(SettingsPreferences.GlassEffect);
        Distortion.SetActive(SettingsPreferences.BarrelDistortion);

            if(SettingsPreferences.CRTRatio == SettingsPreferences.AspectRatio.Wide && SettingsPreferences.DisplayMode == SettingsPreferences.VideoMode.CRTMode ||
                SettingsPreferences.EmulatorRatio == SettingsPreferences.AspectRatio.Wide && SettingsPreferences.DisplayMode == SettingsPreferences.VideoMode.EmulatorMode)
            {
            Debug.Log(SettingsPreferences.DisplayMode.ToString() + " : " + SettingsPreferences.PXPCamera.ToString());
            RenderTextureManager.Instance.EnableRenderTexture();

            }

        // Because of this call, running SetupCam outside CRT mode, for example in emulator mode,
        // still ends with renderer 0, no post-processing and both overlays hidden.
        if(SettingsPreferences.DisplayMode != SettingsPreferences.VideoMode.CRTMode)
        {
            SwapModeOff();
        }
    }

    void Update()
    {
        
    }

    public void SetScanlines(bool state)
    {
        if(state)
        {
            RTCam.GetComponent<UniversalAdditionalCameraData>().SetRenderer(1);
        }

        else
        {
            RTCam.GetComponent<UniversalAdditionalCameraData>().SetRenderer(2);
        }
    }

    public void SetGlass(bool state)
    {
        Glass.SetActive(state);
    }

    public void SetDistortion(bool state)
    {
        Distortion.SetActive(state);
    }

    public void SwapModeOff()
    {
        RTCam.GetComponent<UniversalAdditionalCameraData>().SetRenderer(0);
        RTCam.GetComponent<UniversalAdditionalCameraData>().renderPostProcessing = false;
        Glass.SetActive(false);
        Distortion.SetActive(false);
    }

    public void SwapModeOn()
    {
        SetupCam();
    }

}
