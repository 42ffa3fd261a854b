/*
 * Each test builds the managers with the player placed out of reach, then adds guards (AIPatrol)
 * or a townsperson (AIRoam) through GameTest helpers. It moves the player by setting its position
 * directly and steps the engine frame by frame, or until a condition holds within a time limit.
 * Guards are checked on their Stopped counts, on the size of the BoxCollider2D on their third
 * child, on the ten-second limit on speaking, and on walls that block sight. The townsperson is
 * checked on holding still while the player blocks it.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules guards and townsfolk stop, chase, speak and give up by.</summary>
public class GuardRuleTests : GameTest
{
    [Fact]
    public void StoppedCountsPauseAndDialogueTogether()
    {
        BuildManagers(new Vector3(0, -30));
        AIPatrol a = Guard("A", Vector3.zero);
        AIPatrol b = Guard("B", new Vector3(20, 0));
        Engine.Frame();

        // With the player two units below A, the dialogue that starts must leave A at 2 and B at
        // 1. Pausing adds one to each, to 3 and 2, and resuming takes that one back.
        Player.transform.position = new Vector3(0, -2);
        Assert.True(Engine.RunUntil(() => DialogueManager.IsInDialogue, 1));
        Assert.Equal((2, 1), (a.Stopped, b.Stopped));
        Press("Pause");
        Assert.Equal((3, 2), (a.Stopped, b.Stopped));
        Engine.Run(0.2f);
        Pause.ButtonResume();
        Engine.Run(0.2f);
        Assert.Equal((2, 1), (a.Stopped, b.Stopped));

        Assert.True(PlayUntil(() => !DialogueManager.IsInDialogue, 5));
        // One frame after the dialogue ends, both counts and the player's halt must be back to 0.
        Engine.Frame();
        Assert.Equal((0, 0), (a.Stopped, b.Stopped));
        Assert.Equal(0, PlayerMovement.HaltPlayer);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AChaseWidensSightUntilTheGuardGivesUpAtTheLastKnownPosition(bool resting)
    {
        // When resting, the player is put at (0, 2.5) once the guard waits; otherwise the player
        // starts at (4, -1.5), on the guard's way to (10, 0).
        Vector3 seen = resting ? new Vector3(0, 2.5f) : new Vector3(4, -1.5f);
        BuildManagers(resting ? new Vector3(0, -30) : seen);
        AIPatrol guard = Guard("Guard", Vector3.zero, new Vector3(10, 0));
        // The test measures this collider: 16 by 16 while the guard chases, 7 by 7 once it gives
        // up.
        var arc = guard.transform.GetChild(2).GetComponent<BoxCollider2D>();
        if (resting)
        {
            // In its arc, behind it, while it waits at the end of its path to a waypoint.
            Set(guard, "delay", 10f);
            Engine.Run(1);
            Player.transform.position = seen;
        }
        Assert.True(Engine.RunUntil(() => DialogueManager.IsInDialogue, 1));
        Assert.Equal(new Vector2(16, 16), arc.size);

        // With the player sent far off, the guard must walk to seen with the wide collider, shrink
        // it to 7 by 7 within 3.5 s, and give Patrol the very same Waypoints array as its targets.
        Player.transform.position = new Vector3(30, -30);
        Assert.True(PlayUntil(() => !DialogueManager.IsInDialogue, 5));
        Assert.True(guard.IsAggro);
        Assert.True(Engine.RunUntil(() => guard.transform.position == seen, 5));
        Assert.Equal(new Vector2(16, 16), arc.size);
        Assert.True(Engine.RunUntil(() => arc.size == new Vector2(7, 7), 3.5f));
        Assert.Same(guard.Waypoints, guard.GetComponent<Pathfinding.Patrol>().targets);
    }

    [Fact]
    public void OnlyOneGuardSpeaksInTenSeconds()
    {
        BuildManagers(new Vector3(0, -30));
        Guard("A", Vector3.zero);
        AIPatrol b = Guard("B", new Vector3(20, 0));
        Guard("C", new Vector3(40, 0));
        Engine.Frame();

        // Behind each guard, in its arc but out of its sight, and gone before it can catch up.
        Player.transform.position = new Vector3(0, 2);
        // The player is behind A at (0, 2), and the wait ends once one line has been said.
        Assert.True(PlayUntil(() => Said.Count == 1, 5));
        Player.transform.position = new Vector3(60, 30);
        Assert.True(Engine.RunUntil(() => !DialogueManager.IsInDialogue, 1));
        // B's collider must widen to 16, showing it noticed the player. Because less than ten
        // seconds have passed since A spoke, it must start no dialogue.
        Player.transform.position = new Vector3(20, 2);
        Assert.True(Engine.RunUntil(() => b.transform.GetChild(2).GetComponent<BoxCollider2D>().size.x == 16, 1));
        Player.transform.position = new Vector3(60, 30);
        Engine.Run(1);
        Assert.False(DialogueManager.IsInDialogue);

        // Together with the earlier runs of up to about three seconds, these nine seconds take the
        // time since A spoke past ten, so C must speak "Halt!".
        Engine.Run(9);
        Player.transform.position = new Vector3(40, 2);
        Assert.True(Engine.RunUntil(() => DialogueManager.IsInDialogue, 1));
        Assert.Equal("Halt!", Dialogue.DialogueText.text);
    }

    [Fact]
    public void AWallBetweenHidesThePlayerFromSight()
    {
        // The player starts at (9, -0.5), past the wall at x 6, which is 0.5 wide and 4 tall.
        BuildManagers(new Vector3(9, -0.5f));
        AIPatrol guard = Guard("Guard", Vector3.zero, new Vector3(10, 0));
        var wall = Make("Wall", new Vector3(6, 0));
        wall.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 4);

        // In the sight box from x 2.4 on, out of the 3.5 arc until 4.9.
        Assert.True(Engine.RunUntil(() => guard.transform.position.x > 4, 3));
        Assert.False(guard.IsAggro);

        wall.SetActive(false);
        // Moving the player out and back in, one frame each, makes it enter the guard's areas
        // again with the wall gone; the guard must then be both aggro and in sight.
        Player.transform.position = new Vector3(9, -30);
        Engine.Frame();
        Player.transform.position = new Vector3(9, -0.5f);
        Engine.Frame();
        Assert.True(guard.IsAggro && guard.IsInSights);

        wall.SetActive(true);
        // Turning the wall back on must take the player out of sight on the very next frame.
        Engine.Frame();
        Assert.False(guard.IsInSights);
    }

    [Fact]
    public void ATownspersonHoldsWhileThePlayerStandsInItsWay()
    {
        BuildManagers(new Vector3(30, 0));
        AIRoam roam = Townsperson();
        Engine.Run(1);

        // Half a unit below the townsperson's first child, the player stands in its way; the
        // townsperson must stop at once and not move at all over 3 s.
        Player.transform.position = roam.transform.GetChild(0).position - new Vector3(0, 0.5f);
        Engine.Frame();
        Assert.True(roam.Stopped);
        Vector3 held = roam.transform.position;
        Engine.Run(3);
        Assert.Equal(held, roam.transform.position);

        Player.transform.position = new Vector3(30, 0);
        // Stepping away must free it on the next frame, with its LerpScript allowed to move again.
        Engine.Frame();
        Assert.False(roam.Stopped);
        Assert.True(roam.LerpScript.canMove);
    }
}
