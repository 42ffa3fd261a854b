/*
 * One short test per script job, each in a fresh world built through GameTest helpers. Each test
 * sets up only the objects its script needs and drives time with Engine.Run, Engine.Frame, or
 * RunUntil with a time limit. It then checks what the script leaves behind: managers, scene loads,
 * animator values, and statics such as PersistantPlayerData, SettingsPreferences, and
 * PlayerMovement.HaltPlayer.
 */
using System.IO;
using Pathfinding;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>One short test for each job the scripts offer.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void OpeningShowsBothSplashesThenLoadsTheTitle()
    {
        BuildManagers();
        var splash = Make("Engine splash");
        var controller = Make("Controller splash");
        controller.SetActive(false);
        var opening = Make("Opening").AddComponent<OpeningScreens>();
        opening.Unity = splash;
        opening.controller = controller;

        // The controller splash starts hidden, and both splashes must show in turn within 10 s.
        // Half a second later the fader cover must be midway through a fade, alpha 0.3 to 0.7. It
        // must be off 0.6 s after that, and the title must load with the cover fully opaque.
        Assert.True(Engine.RunUntil(() => controller.activeSelf, 10));
        Assert.False(splash.activeSelf);
        Engine.Run(0.5f);
        Assert.True(Fader.Cover.enabled);
        Assert.InRange(Fader.Cover.color.a, 0.3f, 0.7f);
        Engine.Run(0.6f);
        Assert.False(Fader.Cover.enabled);
        Assert.True(Engine.RunUntil(() => Scene == "Title screen", 10));
        Assert.False(controller.activeSelf);
        Assert.Equal(1, Fader.Cover.color.a);
    }

    [Theory]
    [InlineData("Main Colony", "Main Colony")]
    [InlineData("", "Act I Opening")]
    [InlineData(null, "Act I Opening")]
    public void TitleStartResumesTheSavedSceneElseTheFirst(string saved, string loaded)
    {
        var title = Make("Title").AddComponent<TitleScreen>();
        title.LoadScene = "Act I Opening";
        // An empty or null saved scene must fall back to LoadScene, "Act I Opening"; any other
        // name is loaded as saved, one frame after StartGame.
        PersistantPlayerData.CurrentScene = saved;

        title.StartGame();
        Engine.Frame();

        Assert.Equal(loaded, Scene);
    }

    [Fact]
    public void TitleExitSavesProgressAndQuits()
    {
        bool quit = false;
        void Quit() => quit = true;
        Application.quitting += Quit;
        PersistantPlayerData.CurrentScene = "Main Colony Night";

        Make("Title").AddComponent<TitleScreen>().ExitGame();
        Application.quitting -= Quit;

        // ExitGame must raise Application.quitting and write the current scene as the first line
        // of the file at SaveFile.SavePath.
        Assert.True(quit);
        Assert.Equal("Main Colony Night", File.ReadAllLines(SaveFile.SavePath)[0]);
    }

    [Fact]
    public void TitleAfterTheFinaleSilencesTheMusicOnce()
    {
        BuildManagers();
        var track = Make("Track");
        // Load builds a fresh title each time, inactive until its track field is set. Whatever
        // GameFinished does on becoming active therefore sees track already filled.
        GameFinished Load()
        {
            var title = Make("Title");
            title.SetActive(false);
            var finished = Set(title.AddComponent<GameFinished>(), "track", track);
            title.SetActive(true);
            return finished;
        }
        Music.MainChannel[0].Play();
        // With GameJustFinished set, the first title must hide the track and stop the main
        // channel. The second title, with the track shown and music restarted, must leave both
        // alone.
        PersistantPlayerData.GameJustFinished = true;

        Load();
        Assert.False(track.activeSelf);
        Assert.False(Music.MainChannel[0].isPlaying);

        track.SetActive(true);
        Music.MainChannel[0].Play();
        Load();
        Assert.True(track.activeSelf);
        Assert.True(Music.MainChannel[0].isPlaying);
    }

    [Fact]
    public void WalkingMovesAndFacesThePlayerUnlessHeld()
    {
        BuildManagers();
        var animator = Player.GetComponent<Animator>();
        Engine.Frame();

        // Holding right for one second must move the player to x 5, to 3 places, or 5 units per
        // second, with animator speed 1.
        Action("Move").Perform(new Vector2(1, 0));
        Engine.Run(1);
        Assert.Equal(5, Player.transform.position.x, 3);
        Assert.Equal(1, animator.GetFloat("speed"));
        // A one-frame press down, then release: speed must drop to 0 while the last facing (0, -1)
        // stays.
        Action("Move").Perform(new Vector2(0, -1));
        Engine.Frame();
        Action("Move").Cancel();
        Engine.Frame();
        Assert.Equal(0, animator.GetFloat("speed"));
        Assert.Equal((0f, -1f), (animator.GetFloat("lasthorizontal"), animator.GetFloat("lastvertical")));

        Action("Move").Perform(new Vector2(1, 0));
        Vector3 at = Player.transform.position;
        // The right input stays held, yet neither a halt count of 1 nor a pause may move the
        // player or set its speed.
        PlayerMovement.HaltPlayer = 1;
        Engine.Run(0.5f);
        PlayerMovement.HaltPlayer = 0;
        InputManager.GamePaused = true;
        Engine.Run(0.5f);
        Assert.Equal(at, Player.transform.position);
        Assert.Equal(0, animator.GetFloat("speed"));
    }

    [Fact]
    public void InteractStartsTheTouchedInteractable()
    {
        BuildManagers();
        var npc = Make("Npc", new Vector3(1, 0));
        npc.AddComponent<BoxCollider2D>();
        Lines(npc, "Hello there.", "Bye now.");
        npc.AddComponent<DialoguePopup>();
        Engine.Frame();

        // The press must open the dialogue on the same call, and both lines must then play in
        // order.
        Press("Interact");
        Assert.True(DialogueManager.IsInDialogue);
        Assert.True(PlayUntil(() => !DialogueManager.IsInDialogue, 10));
        Assert.Equal(new[] { "Hello there.", "Bye now." }, Said);
    }

    [Fact]
    public void DialogueTypesSkipsAndAdvancesWhileThePlayerIsHeld()
    {
        BuildManagers();
        var speaker = Make("Speaker", new Vector3(0, 3));
        Speech speech = Lines(speaker, "Hello there, friend.", "Bye.");
        Engine.Frame();

        // Started directly, not through an Interactable. HaltPlayer must be 1 at once, and typing
        // shows one letter per frame, "Hel" then "Hell".
        Dialogue.StartCoroutine(Dialogue.StartDialogue(speaker.transform, speech, true, true));
        Assert.Equal(1, PlayerMovement.HaltPlayer);
        Assert.True(Engine.RunUntil(() => Shown == "Hel", 1));
        Engine.Frame();
        Assert.Equal("Hell", Shown);
        // Lines made through Lines show the name "Guide".
        Assert.Equal("Guide", Dialogue.NameText.text);

        // The first press must finish the line and show the arrow. The second moves on to "Bye.",
        // which types from "B". Said must then hold only "Bye.", and the box hides and the halt
        // clears once the dialogue ends.
        Press("Interact");
        Assert.Equal("Hello there, friend.", Shown);
        Assert.True(Dialogue.DialogueArrow.activeSelf);
        Press("Interact");
        Assert.True(Engine.RunUntil(() => Shown == "B", 1));
        Assert.True(PlayUntil(() => !DialogueManager.IsInDialogue, 5));
        Assert.Equal(new[] { "Bye." }, Said);
        Assert.False(Dialogue.DialogueBox.activeSelf);
        Assert.Equal(0, PlayerMovement.HaltPlayer);
    }

    [Fact]
    public void WalkingIntoATouchDialogueStartsIt()
    {
        BuildManagers();
        var sign = Make("Sign", new Vector3(3, 0));
        sign.AddComponent<BoxCollider2D>();
        Lines(sign, "Welcome to the colony.");
        sign.AddComponent<TouchDialogue>();
        Engine.Frame();

        // Holding right must walk the player from the origin into the sign at x 3 within 2 s. The
        // input is released before the dialogue is played out.
        Action("Move").Perform(new Vector2(1, 0));
        Assert.True(Engine.RunUntil(() => DialogueManager.IsInDialogue, 2));
        Action("Move").Cancel();
        Assert.True(PlayUntil(() => !DialogueManager.IsInDialogue, 10));
        Assert.Equal(new[] { "Welcome to the colony." }, Said);
    }

    [Fact]
    public void PausePausesWhatWaitsOnItUntilResumed()
    {
        BuildManagers();
        var speaker = Make("Speaker", new Vector3(0, 3));
        Speech speech = Lines(speaker, "A long line that takes a while to type out.");
        Engine.Frame();
        Dialogue.StartCoroutine(Dialogue.StartDialogue(speaker.transform, speech, true, true));
        Assert.True(Engine.RunUntil(() => Shown.Length == 5, 1));

        // After five letters, Pause must pause at once with the low beep as the sound effect. Half
        // a second of paused time must add no letters.
        Press("Pause");
        Assert.True(InputManager.GamePaused);
        Assert.Equal(Music.LowBeep, Music.SoundEffects.clip);
        string typed = Shown;
        Engine.Run(0.5f);
        Assert.True(Pause.PauseUI.activeSelf);
        Assert.Equal(typed, Shown);

        // Resuming must close the pause UI and mask within 0.2 s, after which typing goes on.
        Pause.ButtonResume();
        Engine.Run(0.2f);
        Assert.False(InputManager.GamePaused);
        Assert.False(Pause.PauseUI.activeSelf);
        Assert.False(Pause.PauseMask.activeSelf);
        Assert.True(Shown.Length > typed.Length);
    }

    [Fact]
    public void DialogueSettingsToggleTheirPreferences()
    {
        var speed = Make("Speed").AddComponent<TextSpeedSetting>();
        speed.display = Make("Speed label").AddComponent<TMP_Text>();
        var padding = Make("Padding").AddComponent<TextPaddingSettings>();
        padding.cover = Make("Padding cover");
        padding.test = Make("Padding sample");
        var sound = Make("Sound").AddComponent<DialogueSoundSetting>();
        sound.cover = Make("Sound cover");
        Engine.Frame();
        Assert.Equal("normal", speed.display.text);

        // One call of each toggle must move the speed from "normal" to "fast" (TextSpeed 2).
        // Padding turns on with its sample shown and cover hidden, and dialogue sounds turn off
        // with their cover shown.
        speed.ChangeSpeed();
        padding.ToggleTextPadding();
        sound.ToggleDialogueSound();

        Assert.Equal(("fast", 2), (speed.display.text, SettingsPreferences.TextSpeed));
        Assert.True(SettingsPreferences.TextPadding);
        Assert.False(padding.cover.activeSelf);
        Assert.True(padding.test.activeSelf);
        Assert.False(SettingsPreferences.DialogueSounds);
        Assert.True(sound.cover.activeSelf);
    }

    [Fact]
    public void DisplaySettingsSwitchBetweenCrtAndEmulator()
    {
        // The test reaches the camera, the pixel-perfect camera and the CRT and emulator parts
        // through this object's members.
        var display = new DisplayScene();
        Engine.Frame();

        // CRT mode must use renderer 1 with post-processing, show the glass, distortion and
        // output, and set the screen to 1440 by 1080. Scanlines off then switches to renderer 2.
        display.Mode.SetCRTDisplay();
        Assert.Equal(SettingsPreferences.VideoMode.CRTMode, SettingsPreferences.DisplayMode);
        Assert.Equal(1, display.Camera.rendererIndex);
        Assert.True(display.Camera.renderPostProcessing);
        Assert.True(display.Crt.Glass.activeSelf && display.Crt.Distortion.activeSelf && display.Output.activeSelf);
        Assert.Equal((1440, 1080), (Screen.width, Screen.height));
        display.Crt.SetScanlines(false);
        Assert.Equal(2, display.Camera.rendererIndex);

        // Emulator mode must return to renderer 0 with all CRT parts off, at 1152 by 1080.
        display.Mode.SetEmulatorDisplay();
        Assert.Equal(0, display.Camera.rendererIndex);
        Assert.False(display.Camera.renderPostProcessing || display.Crt.Glass.activeSelf || display.Output.activeSelf);
        Assert.Equal((1152, 1080), (Screen.width, Screen.height));

        // Turning the pixel-perfect camera on must set the windowbox crop, store the preference
        // and hide its cover.
        display.Emulator.EnablePXPCamera(true);
        Assert.Equal(PixelPerfectCamera.CropFrame.Windowbox, display.PixelPerfect.cropFrame);
        Assert.True(SettingsPreferences.PXPCamera);
        Assert.False(display.Emulator.PXPCover.activeSelf);
    }

    [Fact]
    public void GlitchShowsForAMomentOnceInCrtMode()
    {
        SettingsPreferences.DisplayMode = SettingsPreferences.VideoMode.CRTMode;
        // In CRT mode the glitch must show on the first frame, be gone within 0.4 s, and set
        // GlitchTriggered.
        GameObject glitch = Glitch(GlitchSeed);

        Engine.Frame();
        Assert.True(glitch.activeSelf);
        Engine.Run(0.4f);
        Assert.False(glitch.activeSelf);
        Assert.True(SettingsPreferences.GlitchTriggered);
    }

    [Fact]
    public void WalkingIntoADoorLoadsItsTarget()
    {
        // Home is loaded first so it can be recorded as LastSceneEntered when the door is used.
        SceneManager.LoadScene("Home");
        Engine.Frame();
        BuildManagers();
        var door = Make("Door", new Vector3(0, 3));
        door.AddComponent<BoxCollider2D>();
        door.AddComponent<Door>().SceneTarget = "Main Colony";
        Engine.Frame();

        // Walking up into the door at y 3 must load Main Colony within 3 s. It must also record
        // both scenes, play the open-door sound, leave the cover opaque and release the player.
        Action("Move").Perform(new Vector2(0, 1));
        Assert.True(Engine.RunUntil(() => Scene == "Main Colony", 3));
        Assert.Equal(("Home", "Main Colony"), (PersistantPlayerData.LastSceneEntered, PersistantPlayerData.CurrentScene));
        Assert.Equal(Music.OpenDoor, Music.SoundEffects.clip);
        Assert.Equal(1, Fader.Cover.color.a);
        Assert.Equal(0, PlayerMovement.HaltPlayer);
    }

    [Fact]
    public void TownsfolkWanderAndTalk()
    {
        BuildManagers(new Vector3(30, 0));
        var roam = Townsperson();
        Vector3 start = roam.transform.position;
        float farthest = 0;
        // Over 500 frames of wandering, the townsperson must stay within 6 units of its start on
        // each axis and get more than 1 unit away at least once.
        for (int i = 0; i < 500; i++)
        {
            Engine.Frame();
            Vector3 offset = roam.transform.position - start;
            Assert.True(System.Math.Abs(offset.x) <= 6 && System.Math.Abs(offset.y) <= 6);
            farthest = System.Math.Max(farthest, offset.magnitude);
        }
        Assert.True(farthest > 1);

        // With the player one unit left and facing right, the press must stop the townsperson and
        // turn it left (-1). It must move again one frame after the dialogue ends.
        Player.transform.position = roam.transform.position + new Vector3(-1, 0);
        Player.GetComponent<Animator>().SetFloat("lasthorizontal", 1);
        Engine.Frame();
        Press("Interact");
        Engine.Frame();
        Assert.False(roam.LerpScript.canMove);
        Assert.Equal(-1, roam.GetComponent<Animator>().GetFloat("lasthorizontal"));
        Assert.True(PlayUntil(() => !DialogueManager.IsInDialogue, 10));
        Assert.Equal(new[] { "Lovely weather." }, Said);
        Engine.Frame();
        Assert.True(roam.LerpScript.canMove);
    }

    [Fact]
    public void ScriptedWalkersAnimateTheirWalk()
    {
        var walker = Character("Walker", Vector3.zero);
        // The first target at (-3, 0) makes the walker go left. The animator must show speed 1
        // with facing -1 while walking, then speed 0 with the same facing a frame after the path
        // ends.
        walker.GetComponent<Patrol>().targets[0].position = new Vector3(-3, 0);
        walker.AddComponent<AnimateMove>();
        var animator = walker.GetComponent<Animator>();

        Engine.Run(0.5f);
        Assert.Equal((1f, -1f), (animator.GetFloat("speed"), animator.GetFloat("lasthorizontal")));
        Assert.True(Engine.RunUntil(() => walker.GetComponent<AILerp>().reachedEndOfPath, 3));
        Engine.Frame();
        Assert.Equal((0f, -1f), (animator.GetFloat("speed"), animator.GetFloat("lasthorizontal")));
    }

    [Fact]
    public void GuardsPatrolChaseAndCatchThePlayer()
    {
        // The player waits out of sight while the guard goes to x 10 and back to 0. Standing at
        // (6, -1.5), the player must then be caught within 20 s of play, with both lines said and
        // Main Colony Night loaded.
        BuildManagers(new Vector3(6, -30));
        AIPatrol guard = Guard("Guard", new Vector3(0, 0), new Vector3(10, 0));
        Assert.True(Engine.RunUntil(() => guard.transform.position.x > 9.99f, 5));
        Assert.True(Engine.RunUntil(() => guard.transform.position.x < 0.01f, 5));

        Player.transform.position = new Vector3(6, -1.5f);
        Assert.True(PlayUntil(() => Scene == "Main Colony Night", 20));
        Assert.Equal(new[] { "Halt!", "Caught you." }, Said);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void HidingMaskStaysOnUntilTheLastObjectLeavesWhenItCounts(bool withCounter)
    {
        // Both hiders at the origin must turn the mask on. After one leaves, the mask stays on
        // only with the counter, and with both gone it must be off either way.
        var (mask, hiders) = Hiding(withCounter);
        hiders[0].transform.position = Vector3.zero;
        hiders[1].transform.position = Vector3.zero;
        Engine.Frame();
        Assert.True(mask.enabled);

        hiders[0].transform.position = new Vector3(10, 0);
        Engine.Frame();
        Assert.Equal(withCounter, mask.enabled);
        hiders[1].transform.position = new Vector3(10, 0);
        Engine.Frame();
        Assert.False(mask.enabled);
    }

    [Fact]
    public void MusicManagerPlaysSoundsFadesAndPauses()
    {
        BuildManagers();
        AudioSource track = Music.MainChannel[0];
        // 0.8 is the volume the fade must put back after stopping the track.
        track.volume = 0.8f;
        track.Play();

        Music.StartCoroutine(Music.PlayCloseDoor());
        Assert.Equal(Music.CloseDoor, Music.SoundEffects.clip);
        Assert.True(Music.SoundEffects.isPlaying);
        // The close-door sound must start at once at volume 4/9, compared to 5 places.
        Assert.Equal(4f / 9, Music.SoundEffects.volume, 5);

        // Half a second into the fade the volume must be between 0.2 and 0.6 with the track still
        // playing. By 1.1 s the track must be stopped, with its volume back at 0.8.
        Music.StartCoroutine(Music.FadeOutTrack());
        Engine.Run(0.5f);
        Assert.InRange(track.volume, 0.2f, 0.6f);
        Assert.True(track.isPlaying);
        Engine.Run(0.6f);
        Assert.False(track.isPlaying);
        Assert.Equal(0.8f, track.volume);

        track.Play();
        // Pause must stop a playing main track at once.
        Music.Pause();
        Assert.False(track.isPlaying);
    }

    [Fact]
    public void HelpersHideTheMouseAndKeepObjectsAcrossLoads()
    {
        // One frame after HideMouse is added, the cursor must be locked and hidden. After loading
        // Main Colony, only the object with DontDestroyOnLoad stays active.
        Make("Mouse").AddComponent<HideMouse>();
        var kept = Make("Kept");
        kept.AddComponent<DontDestroyOnLoad>();
        var dropped = Make("Dropped");
        Engine.Frame();
        Assert.Equal((CursorLockMode.Locked, false), (Cursor.lockState, Cursor.visible));

        SceneManager.LoadScene("Main Colony");
        Engine.Frame();
        Assert.True(kept.activeInHierarchy);
        Assert.False(dropped.activeInHierarchy);
    }
}
