/*
 * Tests attach Interactables to an object placed by Beside or made by hand and fill their fields
 * by name through Set and Lines. They then press Interact and play each dialogue out. Finally they
 * compare the lines recorded in Said and the state left behind.
 */
using UnityEngine;
using UnityEngine.U2D.Animation;
using Xunit;

/// <summary>What each Interactable does when the player starts it.</summary>
public class InteractableTests : GameTest
{
    /// <summary>Managers, the player at the origin facing right, and an object beside it with a collider.</summary>
    GameObject Beside()
    {
        BuildManagers();
        Player.GetComponent<Animator>().SetFloat("lasthorizontal", 1);
        var npc = Make("Npc", new Vector3(1, 0), null, typeof(Animator), typeof(SpriteRenderer), typeof(BoxCollider2D));
        return npc;
    }

    void Interact()
    {
        // Interact always runs one frame before the press, so objects added since the last step
        // have run once first.
        Engine.Frame();
        Press("Interact");
    }

    [Fact]
    public void TwoPartDialoguePlaysItsSecondPartAfterTheFirst()
    {
        var npc = Beside();
        var twoPart = npc.AddComponent<TwoPartDialogue>();
        Set(twoPart, "Dialogue", Lines(Make("First"), "First time."));
        Set(twoPart, "Dialogue2", Lines(Make("Again"), "Again?"));

        // Three presses in a row: the first must give Dialogue, and every later press gives
        // Dialogue2.
        for (int i = 0; i < 3; i++)
        {
            Interact();
            Assert.True(PlayUntil(() => !DialogueManager.IsInDialogue, 5));
        }
        Assert.Equal(new[] { "First time.", "Again?", "Again?" }, Said);
    }

    [Fact]
    public void IdleSpeechFacesTheSpeakerThenItsOwnWay()
    {
        var npc = Beside();
        Lines(npc, "Hm?");
        // The Npc is at x 1, right of the player. While talking it must face left (-1, 0), then
        // turn to its defaultface (0, -1) once the dialogue ends.
        Set(npc.AddComponent<IdleSpeech>(), "defaultface", new Vector2(0, -1));
        var animator = npc.GetComponent<Animator>();

        Interact();
        Assert.Equal((-1f, 0f), (animator.GetFloat("lasthorizontal"), animator.GetFloat("lastvertical")));
        Assert.True(PlayUntil(() => !DialogueManager.IsInDialogue, 5));
        Assert.Equal((0f, -1f), (animator.GetFloat("lasthorizontal"), animator.GetFloat("lastvertical")));
    }

    /// <summary>One press starts both Interactables of the TV: the screen and its lines.</summary>
    [Fact]
    public void TheTvShowsWhileItsDialoguePlays()
    {
        var npc = Beside();
        var screen = npc.GetComponent<SpriteRenderer>();
        // The screen starts hidden. It must show from the press, stay on through a second of
        // dialogue, and turn off one frame after the dialogue ends.
        screen.enabled = false;
        npc.AddComponent<Act1TV>();
        Lines(npc, "The news.", "The weather.");
        npc.AddComponent<DialoguePopup>();

        Interact();
        Assert.True(screen.enabled);
        Engine.Run(1);
        Assert.True(screen.enabled);
        Assert.True(PlayUntil(() => !DialogueManager.IsInDialogue, 5));
        Engine.Frame();
        Assert.False(screen.enabled);
        Assert.Equal(new[] { "The news.", "The weather." }, Said);
    }

    /// <summary>Side by side, Interact goes to the object entered last among those still touched.</summary>
    [Fact]
    public void InteractGoesToTheLastEnteredOfTheTouchedObjects()
    {
        BuildManagers(new Vector3(-5, 0));
        // The Shelf spans x 0 to 4 and the Barrel x 4 to 6, both 2 high, so they meet at x 4.
        foreach (var (name, x, width) in new[] { ("Shelf", 2f, 4f), ("Barrel", 5f, 2f) })
        {
            var item = Make(name, new Vector3(x, 0));
            item.AddComponent<BoxCollider2D>().size = new Vector2(width, 2);
            Lines(item, name + ".");
            item.AddComponent<DialoguePopup>();
        }

        // At x 1 only the Shelf is touched. At 3.8 the Barrel, entered last, must answer. Back at
        // 2 the Barrel is left, so the Shelf answers again.
        foreach (float x in new[] { 1f, 3.8f, 2f })
        {
            Player.transform.position = new Vector3(x, 0);
            Interact();
            Assert.True(PlayUntil(() => !DialogueManager.IsInDialogue, 5));
        }
        Assert.Equal(new[] { "Shelf.", "Barrel.", "Shelf." }, Said);
    }

    [Fact]
    public void EsperanzaPlaysOnceThenOpensTheDoorToItsNewTarget()
    {
        var npc = Beside();
        var door = Make("Door", new Vector3(0, 20)).AddComponent<Door>();
        var bunny = new SpriteLibraryAsset();
        var esperanza = npc.AddComponent<Act1Esperanza>();
        Set(esperanza, "Dialogue1", Lines(Make("First"), "Close your eyes."));
        Set(esperanza, "Dialogue2", Lines(Make("Second"), "Now look."));
        Set(esperanza, "Bunny", bunny);
        Set(esperanza, "DoorScript", door);
        Set(esperanza, "NewTarget", "Main Colony");

        // One press must play both dialogues and give the player the bunny sprite library itself,
        // not a copy. It must also set the door's target and release the player.
        Interact();
        Assert.True(PlayUntil(() => door.SceneTarget == "Main Colony", 10));
        Assert.Equal(new[] { "Close your eyes.", "Now look." }, Said);
        Assert.Same(bunny, Player.GetComponent<SpriteLibrary>().spriteLibraryAsset);
        Assert.Equal(0, PlayerMovement.HaltPlayer);

        // A second press must start nothing, since this Interactable plays only once.
        Interact();
        Assert.False(DialogueManager.IsInDialogue);
    }
}
