/*
 * Drives a guard that walks a waypoint loop through a Patrol component and an AILerp mover, chases
 * a one-slot target that holds the player's last seen position, and then returns to its waypoints.
 * Stopped is a counter shared with AIManager, pause handling and the aggro dialogue: each hold
 * adds one, each release subtracts one, and the guard moves only while it is zero. Update copies
 * the player's position into the chase target while the player is seen or in range. It also works
 * out a facing from the change in position since the last frame, drives the animator with it, and
 * turns the sight and catch children to match. AIPatrolHitbox starts SetAggro, and Update starts
 * SetPassive once the chase ends at the last known position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class AIPatrol : MonoBehaviour
{
    /// <summary>
    /// Handed to Patrol as its targets in Start and handed back by SetPassive after a chase.
    /// </summary>
    public Transform[] Waypoints;
    private Patrol PatrolScript;
    private AILerp LerpScript;
    private Speech Dialogue;

    public bool IsAggro;
    public float DialogueTimer;
    private float TempTime;

    [SerializeField] private float delay;

    private Transform Sightbox;
    private Transform CatchBox;

    private Animator animator;

    private bool Paused;

    /// <summary>
    /// A hold counter, not a flag: pausing, AIManager.ToggleUnitMoveOff and SetAggro each add one
    /// and later subtract one, so the guard moves again only after every hold has been released.
    /// </summary>
    public int Stopped;

    private Vector3 Direction;
    private Vector3 LastPos;

    private Transform Player;

    public bool IsInSights;
    public bool InRadius;
    /// <summary>
    /// One-element array so it can replace Waypoints as Patrol.targets; only its transform's
    /// position is moved, so once both sight flags are false it stays where the player was last
    /// seen.
    /// </summary>
    public Transform[] PlayerTransform = new Transform[1];

    private BoxCollider2D ArcSight;

    void Start()
    {

        // Guards are added here and removed in OnDestroy, so a scene load leaves no stale entries.
        AIManager.Enemies.Add(this);
        Player = GameObject.FindGameObjectWithTag("Player").transform;
        PatrolScript = GetComponent<Patrol>();
        LerpScript = GetComponent<AILerp>();
        Dialogue = GetComponent<Speech>();
        animator = GetComponent<Animator>();
        PatrolScript.targets = Waypoints;
        // Relies on child order: child 0 is the sight box, child 1 the catch box, and child 2
        // carries the BoxCollider2D whose size SetAggro and SetPassive change.
        Sightbox = transform.GetChild(0);
        CatchBox = transform.GetChild(1);
        ArcSight = transform.GetChild(2).GetComponent<BoxCollider2D>();
        PatrolScript.delay = delay;
    }

    void LateUpdate()
    {
        
    }

    void OnDestroy()
    {
        AIManager.Enemies.Remove(this);
    }

    /// <summary>
    /// Waits until DialogueManager reports no dialogue in progress, then lets the mover run again.
    /// </summary>
    private IEnumerator movecam()
    {
        yield return new WaitWhile(() => DialogueManager.IsInDialogue);
        LerpScript.canMove = true;
    }
    void Update()
    {

        // Pausing adds exactly one hold and unpausing removes it, so holds taken for other reasons
        // survive a pause.
        if (PauseCanvas.PausedThisFrame)
        {
            Stopped += 1;
            animator.enabled = false;
            Paused = true;
        }
            
        else if (PauseCanvas.UnPausedThisFrame)
        {
            Stopped -= 1;
            animator.enabled = true;
            Paused = false;
        }
            

        if (IsInSights || InRadius)
        {
            PlayerTransform[0].position = Player.position;
        }

        // Reaching the end of the path at the last known position while aggro starts the return
        // to patrol; the end of a path from before the chase does not.
        if (LerpScript.reachedEndOfPath && IsAggro && (Vector2)transform.position == (Vector2)PlayerTransform[0].position)
        {
            StartCoroutine(SetPassive());
        }

        // Any nonzero hold shows the idle pose and stops the mover. The early return also skips
        // the LastPos update, so the first frame after a hold measures movement from the position
        // before the hold.
        if (Stopped != 0)
        {
            animator.SetFloat("speed", 0);
            animator.SetFloat("horizontal", 0);
            animator.SetFloat("vertical", 0);
            LerpScript.canMove = false;
            return;
        }
        LerpScript.canMove = true;

        // Normalised frame-to-frame movement: a step of (0.3, 0) gives (1, 0). A diagonal step
        // gives about (0.71, 0.71), and because the vertical branch runs second it overwrites what
        // the horizontal branch set.
        Direction = transform.position - LastPos;
        Direction.Normalize();
        LastPos = transform.position;

        if (Direction.x != 0)
        {
            animator.SetFloat("speed", 1);
            animator.SetFloat("vertical", 0);
            animator.SetFloat("lastvertical", 0);
            animator.SetFloat("horizontal", Direction.x);
            animator.SetFloat("lasthorizontal", Direction.x);

        }
        if (Direction.y != 0)
        {
            animator.SetFloat("speed", 1);
            animator.SetFloat("horizontal", 0);
            animator.SetFloat("lasthorizontal", 0);
            animator.SetFloat("vertical", Direction.y);
            animator.SetFloat("lastvertical", Direction.y);

        }
        if (Direction.x == 0 && Direction.y == 0)
        {
            animator.SetFloat("speed", 0);
            animator.SetFloat("horizontal", 0);
            animator.SetFloat("vertical", 0);
        }
        // A lastvertical of 1 (facing up) turns both boxes 180 degrees and -1 turns them to 0.
        // After a diagonal step lastvertical is about 0.71 and lasthorizontal is 0, so neither
        // rotation applies and the boxes keep their previous angle.
        if (animator.GetFloat("lastvertical") == 1)
        {
            CatchBox.rotation = Quaternion.Euler(0, 0, 180);
            Sightbox.rotation = Quaternion.Euler(0, 0, 180);

        }
        if (animator.GetFloat("lastvertical") == -1)
        {
            CatchBox.rotation = Quaternion.Euler(0, 0, 0);
            Sightbox.rotation = Quaternion.Euler(0, 0, 0);

        }
        if (animator.GetFloat("lasthorizontal") != 0)
        {
            // The angle is 90 times the horizontal facing: +1 gives 90 degrees and -1 gives -90.
            CatchBox.rotation = Quaternion.Euler(0, 0, 90 * animator.GetFloat("lasthorizontal"));
            Sightbox.rotation = Quaternion.Euler(0, 0, 90 * animator.GetFloat("lasthorizontal"));
        }
    }

    /// <summary>
    /// Points Patrol at the player-tracking target with no waypoint delay and enlarges the sight
    /// collider to 16 by 16. The alert only plays when the shared AIManager.DialogueTimer has run
    /// out, and afterwards it is reset to 10 seconds, so a guard that spots the player within those
    /// 10 seconds chases without a second conversation. During the alert this guard holds two
    /// counts, its own and the one from ToggleUnitMoveOff because it is in Enemies, and both are
    /// released once the game is no longer paused.
    /// </summary>
    public IEnumerator SetAggro()
    {
        IsAggro = true;
        PatrolScript.targets = PlayerTransform;
        PatrolScript.delay = 0;
        ArcSight.size = new Vector2(16,16);
        if (AIManager.DialogueTimer <= 0)
        {
            PlayerMovement.HaltPlayer += 1;
            Stopped += 1;
            AIManager.ToggleUnitMoveOff();
            yield return DialogueManager.Instance.StartDialogue(transform, Dialogue, true, true);
            AIManager.DialogueTimer = 10;
            yield return new WaitWhile(() => InputManager.GamePaused);
            AIManager.ToggleUnitMoveOn();
            Stopped -= 1;
            PlayerMovement.HaltPlayer -= 1;
        }
    }

    /// <summary>
    /// Clearing IsAggro first stops Update from starting this again on the next frame. The guard
    /// then holds for 2.5 seconds.
    /// </summary>
    public IEnumerator SetPassive()
    {
        IsAggro = false;
        Stopped += 1;
        PatrolScript.delay = delay;
        yield return new WaitForSeconds(2.5f);
        Stopped -= 1;
        // If the guard was alerted again during the 2.5 seconds, this keeps the chase target and
        // the large sight box until IsAggro becomes false again.
        yield return new WaitUntil(() => !IsAggro);
        ArcSight.size = new Vector2(7, 7);
        PatrolScript.targets = Waypoints;
        LerpScript.canMove = true;
        

    }
}
