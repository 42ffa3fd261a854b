/*
 * Runs every cutscene script from start to end in a fresh world, with the player at (-20, 0). The
 * cutscene is put on an inactive object, and reflection fills each field it declares according to
 * the field's type; only then is the object activated. The test then steps the engine, calls Anim
 * where the type has one, and plays until the cutscene loads its target scene or clears
 * Cutscene.incutscene. Finally it checks the beep on the first dialogue, the saved scene and,
 * where control is handed back, that the player is free again.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CutsceneTests : GameTest
{
    /// <summary>
    /// Each cutscene, its fields filled as its scene fills them and five conversations under it, plays
    /// from its Start to the scene it loads, or to handing control back (end null).
    /// </summary>
    [Theory]
    [InlineData(typeof(ActIOpening), "Next Scene")]
    [InlineData(typeof(ActIBed), "Next Scene")]
    [InlineData(typeof(ActILivingRoom), null)]
    [InlineData(typeof(Act1Leave), "Next Scene")]
    [InlineData(typeof(ActIIColony), null)]
    [InlineData(typeof(ActIIIAnnouncement), "Next Scene")]
    [InlineData(typeof(ActIIIEnter), "Next Scene")]
    [InlineData(typeof(ActIIIHome), "Next Scene")]
    [InlineData(typeof(ActIIIJulieta), "Next Scene")]
    [InlineData(typeof(ActIIILeave), "Next Scene")]
    [InlineData(typeof(ActIIIPaula), "Next Scene")]
    [InlineData(typeof(ActIVBed), "Next Scene")]
    [InlineData(typeof(ActIVColony), null)]
    [InlineData(typeof(ActIVEsperanza), "Next Scene")]
    [InlineData(typeof(ActIVCaught), "Next Scene")]
    [InlineData(typeof(ActIVBlood), "Next Scene")]
    [InlineData(typeof(ActIVFade), "Next Scene")]
    [InlineData(typeof(ActIVFinal), "Title screen")]
    public void CutscenePlaysThroughToItsEnd(Type type, string end)
    {
        BuildManagers(new Vector3(-20, 0));
        var scene = Make(type.Name);
        // Kept inactive so the cutscene added next does not start before the loop below fills its
        // fields; the object is activated only after that loop.
        scene.SetActive(false);
        var cutscene = scene.AddComponent(type);
        scene.AddComponent<AudioSource>();
        for (int i = 0; i < 5; i++) Lines(Make("Conversation " + i, default, scene.transform), $"Line {i}.");
        // place counts every object placed so far, so each Transform field and array element gets
        // its own spot; for example, the first Transform field lands at (-4, 2) and the second at
        // (-1, 2).
        int place = 0;
        // DeclaredOnly limits the loop to fields the cutscene type declares itself, public or not,
        // so inherited fields keep whatever they hold.
        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            Type t = field.FieldType;
            // An array gets six plain objects spaced 2 apart in x, from -5 to 5. A string gets
            // "Next Scene", the end the Theory expects. Any other Component or engine Object gets
            // a fresh instance. A type that matches nothing gives null, and the field is left as
            // it was.
            object value = t == typeof(Transform) ? Character(field.Name, new Vector3(3 * place++ - 4, 2)).transform
                : t == typeof(Transform[]) ? Enumerable.Range(0, 6).Select(i => Make(field.Name + i, new Vector3(2 * i - 5, -3 - place++)).transform).ToArray()
                : t == typeof(string) ? "Next Scene"
                : t == typeof(Color) ? Color.white
                : t == typeof(GameObject) ? Make(field.Name)
                : t == typeof(Speech) ? Lines(Make(field.Name), "Goodbye.")
                : typeof(Component).IsAssignableFrom(t) ? Make(field.Name).AddComponent(t)
                : typeof(UnityEngine.Object).IsAssignableFrom(t) ? Activator.CreateInstance(t)
                : null;
            if (value != null) field.SetValue(cutscene, value);
        }
        // A known saved scene: a cutscene that hands back control must leave "Saved", one that
        // loads a scene must overwrite it, and the finale must clear it.
        PersistantPlayerData.CurrentScene = "Saved";
        scene.SetActive(true);

        // The engine's animation event is what lets the bed scenes go on.
        Engine.Run(1);
        // GetMethod with only a name finds just a public Anim. In that case the test runs ten
        // seconds, checks the end has not come yet, then calls Anim itself.
        MethodInfo anim = type.GetMethod("Anim");
        if (anim != null)
        {
            Engine.Run(10);
            Assert.NotEqual(end, Scene);
            anim.Invoke(cutscene, null);
        }

        // Every cutscene's first dialogue plays with its beep.
        bool talked = false, beeped = false;
        Assert.True(PlayUntil(() =>
        {
            if (DialogueManager.IsInDialogue && !talked) (talked, beeped) = (true, Music.SoundEffects.clip == Music.LowBeep);
            return end == null ? !Cutscene.incutscene : Scene == end;
        }));
        // Equal flags pass with no dialogue at all too, but a first dialogue whose sound clip is
        // not the low beep fails.
        Assert.Equal(talked, beeped);
        Assert.Empty(Engine.Errors);
        // A null end expects "Saved" untouched, "Title screen" expects null, and any other end
        // expects that scene's name.
        Assert.Equal(end == null ? "Saved" : end == "Title screen" ? null : end, PersistantPlayerData.CurrentScene);
        if (end == null) Assert.Equal((0, true), (PlayerMovement.HaltPlayer, Door.EnablePlayer));
    }
}
