using UnityEngine;

/// <summary>
/// Settings live in static fields for the running session; nothing here writes them to disk.
/// </summary>
public static class SettingsPreferences
{
    #region audio settings
    /// <summary>
    /// music volume level.
    /// </summary>

    public static float MusicVolume = 10f;

    /// <summary>
    /// SFX volume level.
    /// </summary>
    public static float SFXVolume = 10f;

    /// <summary>
    /// Master Volume level.
    /// </summary>

    public static float MasterVolume = 10f;

    /// <summary>
    /// Play sounds during dialogue or not.
    /// </summary>

    public static bool DialogueSounds = true;

    #endregion

    #region video settings

    public enum VideoMode
    {
        CRTMode,
        EmulatorMode
    }

    public enum AspectRatio
    {
        Wide,
        Square
    }

    /// <summary>
    /// Values below are the defaults until a settings screen changes them.
    /// </summary>
    public static VideoMode DisplayMode = VideoMode.EmulatorMode;

    /// <summary>
    /// An index into TextSpeedSetting.Speeds, 0 to 3; 1 is "normal".
    /// </summary>
    public static int TextSpeed = 1;

    public static bool Scanlines = true;
    public static bool GlassEffect = true;
    public static bool BarrelDistortion = true;

    public static AspectRatio CRTRatio = AspectRatio.Wide;

    //emulator settings
    public static bool PXPCamera = false;
    public static AspectRatio EmulatorRatio = AspectRatio.Square;

    public static bool TextPadding = false;

    /// <summary>
    /// Set after the first GlitchEffect run so the glitch is not tried again this session.
    /// </summary>
    public static bool GlitchTriggered = false;

    #endregion

}
