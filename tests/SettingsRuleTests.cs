/*
 * Tests the settings, CRT glitch, pause menu and door rules through helpers inherited from
 * GameTest. Each test sets the static SettingsPreferences before creating the objects, advances
 * the engine so their setup runs, then acts and asserts on both the objects and the saved
 * preferences.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The rules of the settings, the glitch, the pause menu and doors.</summary>
public class SettingsRuleTests : GameTest
{
    [Fact]
    public void TextSpeedWrapsFromFastestToSlow()
    {
        // 3 is the fastest setting, and it is set before the component exists so that its first
        // frame shows "fastest".
        SettingsPreferences.TextSpeed = 3;
        var speed = Make("Speed").AddComponent<TextSpeedSetting>();
        speed.display = Make("Speed label").AddComponent<TMP_Text>();
        Engine.Frame();
        Assert.Equal("fastest", speed.display.text);

        // Changing past the fastest setting wraps back to 0, "slow", and updates both the label
        // and the saved value.
        speed.ChangeSpeed();
        Assert.Equal(("slow", 0), (speed.display.text, SettingsPreferences.TextSpeed));
    }

    [Theory]
    [InlineData(SettingsPreferences.AspectRatio.Wide, 1440)]
    [InlineData(SettingsPreferences.AspectRatio.Square, 1152)]
    public void CrtModeStartsAtItsRatiosResolution(SettingsPreferences.AspectRatio ratio, int width)
    {
        // Both preferences are set before the scene is built so that its startup applies them; the
        // rows differ only in width, and the height is 1080 in both.
        SettingsPreferences.DisplayMode = SettingsPreferences.VideoMode.CRTMode;
        SettingsPreferences.CRTRatio = ratio;
        var display = new DisplayScene();
        Engine.Frame();

        Assert.Equal((width, 1080), (Screen.width, Screen.height));
        Assert.True(display.Output.activeSelf);
        Assert.Equal(1, display.Camera.rendererIndex);
    }

    [Fact]
    public void PixelPerfectFromTheWideRatioSwitchesToSquareFirst()
    {
        SettingsPreferences.EmulatorRatio = SettingsPreferences.AspectRatio.Wide;
        var display = new DisplayScene();
        Engine.Frame();
        Assert.True(display.Output.activeSelf);

        // With the Wide ratio saved, turning pixel-perfect on first switches the saved ratio to
        // Square, shows "1.07:1", hides Output and uses the Windowbox crop.
        display.Emulator.EnablePXPCamera(true);
        Assert.Equal(SettingsPreferences.AspectRatio.Square, SettingsPreferences.EmulatorRatio);
        Assert.Equal("1.07:1", display.Emulator.aspect.text);
        Assert.False(display.Output.activeSelf);
        Assert.Equal(PixelPerfectCamera.CropFrame.Windowbox, display.PixelPerfect.cropFrame);
        Assert.True(SettingsPreferences.PXPCamera);
    }

    /// <summary>Saved on, pixel-perfect turns off at the first toggle, and a mode switch turns it off without saving;
    /// from a CRT start, where it is not applied, the emulator button turns it on first.</summary>
    [Theory]
    [InlineData(false, false, false)]
    [InlineData(false, true, true)]
    [InlineData(true, true, true)]
    public void PixelPerfectSavedOnTurnsOff(bool crtStart, bool byModeSwitch, bool stillSaved)
    {
        SettingsPreferences.PXPCamera = true;
        if (crtStart) SettingsPreferences.DisplayMode = SettingsPreferences.VideoMode.CRTMode;
        var display = new DisplayScene();
        Engine.Frame();
        // In a CRT start the saved flag is not applied (StretchFill) until the emulator button is
        // pressed, which hides the cover.
        if (crtStart)
        {
            Assert.Equal(PixelPerfectCamera.CropFrame.StretchFill, display.PixelPerfect.cropFrame);
            display.Mode.SetEmulatorDisplay();
            Assert.False(display.Emulator.PXPCover.activeSelf);
        }
        Assert.Equal(PixelPerfectCamera.CropFrame.Windowbox, display.PixelPerfect.cropFrame);

        // Both paths restore StretchFill and show the cover, but only the toggle clears the saved
        // flag, as the first row shows.
        if (byModeSwitch) display.Mode.SetCRTDisplay();
        else display.Emulator.EnablePXPCamera(true);

        Assert.Equal(PixelPerfectCamera.CropFrame.StretchFill, display.PixelPerfect.cropFrame);
        Assert.True(display.Emulator.PXPCover.activeSelf);
        Assert.Equal(stillSaved, SettingsPreferences.PXPCamera);
    }

    /// <summary>
    /// Each row turns off exactly one condition: emulator mode, seed 0, or a glitch that has
    /// already triggered.
    /// </summary>
    [Theory]
    [InlineData(SettingsPreferences.VideoMode.EmulatorMode, GlitchSeed, false)]
    [InlineData(SettingsPreferences.VideoMode.CRTMode, 0, false)]
    [InlineData(SettingsPreferences.VideoMode.CRTMode, GlitchSeed, true)]
    public void NoGlitchOutsideCrtOnTheOtherRollOrASecondTime(SettingsPreferences.VideoMode mode, int seed, bool triggered)
    {
        SettingsPreferences.DisplayMode = mode;
        SettingsPreferences.GlitchTriggered = triggered;
        GameObject glitch = Glitch(seed);

        Engine.Frame();
        Assert.False(glitch.activeSelf);
        // The flag ends true in every row, even when it started false and no glitch was shown.
        Assert.True(SettingsPreferences.GlitchTriggered);
    }

    [Fact]
    public void PausePressesDuringTheChangeAreIgnored()
    {
        BuildManagers();
        Engine.Frame();
        Press("Pause");
        // The second press comes while the first change is still running, so after half a second
        // the game is still paused.
        Press("Pause");
        Engine.Run(0.5f);
        Assert.True(InputManager.GamePaused);
        Assert.True(Pause.PauseUI.activeSelf);
    }

    [Fact]
    public void PauseExitReleasesThePlayerAndLoadsTheTitle()
    {
        BuildManagers();
        Engine.Frame();
        // A non-zero halt is set before pausing so the test can show that exiting resets it to 0.
        PlayerMovement.HaltPlayer = 2;
        Press("Pause");
        Engine.Run(0.2f);

        Pause.ButtonExit();
        Engine.Frame();
        Assert.Equal("Title screen", Scene);
        Assert.Equal(0, PlayerMovement.HaltPlayer);
        Assert.False(InputManager.GamePaused);
    }

    [Theory]
    [InlineData(false, "Main Colony")]
    [InlineData(true, "")]
    public void ADoorDoesNothingWhileOffOrWithoutATarget(bool enabled, string target)
    {
        // The Home scene is loaded and given a frame before the managers and the door are built.
        SceneManager.LoadScene("Home");
        Engine.Frame();
        BuildManagers();
        Door.EnablePlayer = enabled;
        // The door sits at y 3, directly in the player's upward path.
        var door = Make("Door", new Vector3(0, 3));
        door.AddComponent<BoxCollider2D>();
        door.AddComponent<Door>().SceneTarget = target;
        Engine.Frame();

        // Three seconds of upward movement carries the player past y 10 and through the door, yet
        // the scene stays Home in both rows.
        Action("Move").Perform(new Vector2(0, 1));
        Engine.Run(3);
        Assert.Equal("Home", Scene);
        Assert.True(Player.transform.position.y > 10);
    }
}
