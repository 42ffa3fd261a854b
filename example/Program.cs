// The example start: does the engine's part for one room (the scene's objects, the frames, the
// keyboard) and reads commands from standard input, one a line. See README.md.
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the persistent managers and one room, then turns each line of standard input into an
/// input action or a run of frames and prints one status line after every command it accepts; it
/// returns when input ends.
/// </summary>
static class Program
{
    /// <summary>
    /// The parent is set before the local position, so the position is measured from the parent;
    /// with a null parent it is a world position. Passing typeof(RectTransform) among the types
    /// gives the object a RectTransform instead of a plain Transform.
    /// </summary>
    static GameObject Make(string name, Vector3 position, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.parent = parent;
        go.transform.localPosition = position;
        return go;
    }

    static void Main()
    {
        // The room's scene is the active one; what follows is what it holds.
        SceneManager.LoadScene("Home");
        Engine.Frame();
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine($"scene loaded: {scene.name}");

        // The actions file is read from the directory of the running program, not from the working
        // directory; if it is missing, ReadAllText throws before anything is built.
        InputActionAsset asset = InputActionAsset.FromJson(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayerControls.inputactions")));
        InputActionMap map = asset.FindActionMap("Player");

        // Kept across loads, as the game's managers are.
        var managers = Make("Managers", Vector3.zero);
        // Only the root needs this: Cover, Dialogue, PauseMenu and PauseMask are all made as
        // children of Managers, so they are kept with it.
        UnityEngine.Object.DontDestroyOnLoad(managers);
        // InputManager gets the same asset object that map came from, so the actions the command
        // loop performs on map belong to the asset InputManager holds.
        managers.AddComponent<InputManager>().Asset = asset;
        var music = managers.AddComponent<MusicManager>();
        music.MainChannel = new[] { managers.AddComponent<AudioSource>() };
        music.SoundEffects = managers.AddComponent<AudioSource>();
        var fader = managers.AddComponent<SceneFader>();
        fader.Cover = Make("Cover", Vector3.zero, managers.transform).AddComponent<Image>();
        fader.SetCover(false);

        var ui = Make("Dialogue", new Vector3(0, -6), managers.transform);
        var dialogue = ui.AddComponent<DialogueManager>();
        dialogue.DialogueBox = Make("Box", Vector3.zero, ui.transform, typeof(RectTransform), typeof(Image));
        // The cast holds only because RectTransform is among the types given to Make; without it
        // the transform would be a plain Transform and the cast would throw InvalidCastException.
        dialogue.NameBox = (RectTransform)Make("NameBox", Vector3.zero, ui.transform, typeof(RectTransform)).transform;
        dialogue.NameText = dialogue.NameBox.gameObject.AddComponent<TMP_Text>();
        dialogue.DialogueText = dialogue.DialogueBox.AddComponent<TMP_Text>();
        dialogue.DialogueArrow = Make("Arrow", Vector3.zero, ui.transform);
        dialogue.SpriteMask = Make("Mask", Vector3.zero, ui.transform);
        // Box, arrow and mask start hidden, and the status line prints dialogue text only while
        // the box is active in the hierarchy.
        foreach (GameObject part in new[] { dialogue.DialogueBox, dialogue.DialogueArrow, dialogue.SpriteMask }) part.SetActive(false);

        var pause = managers.AddComponent<PauseCanvas>();
        pause.PauseUI = Make("PauseMenu", Vector3.zero, managers.transform);
        pause.PauseMask = Make("PauseMask", Vector3.zero, managers.transform);
        pause.PauseUI.SetActive(false);
        pause.PauseMask.SetActive(false);

        // The room: the player, a townsperson with two lines, and a door.
        var player = Make("Player", Vector3.zero);
        player.tag = "Player";
        var animator = player.AddComponent<Animator>();
        player.AddComponent<CircleCollider2D>();
        player.AddComponent<PlayerMovement>();

        var townsperson = Make("Townsperson", new Vector3(3, 0));
        // The object stays inactive while its components are added, so Speech and IdleSpeech do
        // not wake until SetActive(true) below. By then Speech already holds its two lines and
        // both scripts are present.
        townsperson.SetActive(false);
        townsperson.AddComponent<Animator>();
        // With the default scale, this 2-by-2 box around (3, 0) spans x from 2 to 4 and y from -1
        // to 1.
        townsperson.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        townsperson.AddComponent<Speech>().dialogue = new[]
        {
            new conversation { name = "Paula", Text = "Good morning! The market opens late today.", Bordercolour = Color.white },
            new conversation { name = "Paula", Text = "Mind the guards, and go home before dark.", Bordercolour = Color.white },
        };
        townsperson.AddComponent<IdleSpeech>();
        townsperson.SetActive(true);

        var door = Make("Door", new Vector3(2, 4));
        // With the default scale, this 2-by-1 box around (2, 4) spans x from 1 to 3 and y from 3.5
        // to 4.5.
        door.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
        door.AddComponent<Door>().SceneTarget = "Main Colony";

        string line;
        // ReadLine returns null at the end of input, which ends the loop and the program.
        while ((line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so repeated spaces are ignored, and a blank line is
            // skipped without a usage message.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            switch (words[0])
            {
                // The guard needs exactly two numbers, so "move 1" fails it and falls through to
                // the usage message. float.TryParse uses the current culture's decimal separator.
                case "move" when words.Length == 3 && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y):
                    // No frame runs here, so the status printed below is taken before any frame
                    // has handled the new movement; a later wait runs those frames.
                    map.FindAction("Move").Perform(new Vector2(x, y));
                    break;
                case "stop":
                    map.FindAction("Move").Cancel();
                    break;
                case "interact":
                    map.FindAction("Interact").Perform();
                    // One frame runs at once, so the press is handled before the status line is
                    // printed.
                    Engine.Frame();
                    break;
                case "pause":
                    map.FindAction("Pause").Perform();
                    Engine.Frame();
                    break;
                case "wait" when words.Length == 2 && float.TryParse(words[1], out float seconds):
                    Engine.Run(seconds);
                    break;
                default:
                    // continue skips the status line for any command that is not understood.
                    Console.WriteLine("usage: move X Y | stop | interact | pause | wait S");
                    continue;
            }
            TMP_Text text = dialogue.DialogueText;
            // Only the first maxVisibleCharacters characters are shown, capped at the text length
            // so Substring stays in range. For example, with 5 visible the first line shows "Good
            // ", and with 100 visible it shows the whole text.
            string shown = dialogue.DialogueBox.activeInHierarchy ? text.text.Substring(0, Math.Min(text.maxVisibleCharacters, text.text.Length)) : "";
            // An inactive player prints "-". Facing shows the animator's last-direction floats
            // rounded to whole numbers, and paused reads InputManager's static flag.
            Console.WriteLine($"t={Time.time:F2} player={(player.activeInHierarchy ? player.transform.position.ToString() : "-")} " +
                $"facing=({animator.GetFloat("lasthorizontal"):F0}, {animator.GetFloat("lastvertical"):F0}) paused={InputManager.GamePaused} " +
                $"text=\"{shown}\" scene={SceneManager.GetActiveScene().name}");
        }
    }
}
