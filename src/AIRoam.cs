/*
 * Moves a wandering character to random points near where it started, resting for IdleTime at
 * each, and lets the player talk to it through Interact. Stopped is a plain flag, set by an
 * AIStopper child trigger while the player is close, and it blocks both the walking animation and
 * the choice of the next point. InDialogue makes Update skip everything, including pause handling,
 * while a conversation runs. SetNewWaypoint chains itself, so only one wander loop runs at a time.
 */
using System.Collections;
using Pathfinding;
using UnityEngine;

public class AIRoam : Interactable
{
    public Transform Target;

    private Vector3 StartPoint;

    [HideInInspector] public AILerp LerpScript;
    private Animator animator;
    private Speech Dialogue;

    [SerializeField] private float IdleTime;

    private Vector3 Direction;
    private Vector3 LastPos = Vector3.zero;
    [HideInInspector] public bool Stopped;

    /// <summary>
    /// Child 0, turned with the character's facing.
    /// </summary>
    private Transform Stop;
    private bool Paused;

    private bool InDialogue;
    void Start()
    {
        LerpScript = GetComponent<AILerp>();
        animator = GetComponent<Animator>();
        Dialogue = GetComponent<Speech>();
        StartPoint = transform.position;
        Stop = transform.GetChild(0);
        StartCoroutine(SetNewWaypoint());
    }

    void Update()
    {
        if (InDialogue) return;
        if (PauseCanvas.PausedThisFrame)
        {
            LerpScript.canMove = false;
            animator.enabled = false;
            Paused = true;
        }

        else if (PauseCanvas.UnPausedThisFrame)
        {
            // Unpausing only restarts movement when the player is not blocking the character.
            if (!Stopped) LerpScript.canMove = true;
            animator.enabled = true;
            Paused = false;
        }


        // No path, a disabled mover or a set Stopped flag all show the idle pose. LastPos is not
        // updated on these frames.
        if (LerpScript.hasPath == false || LerpScript.canMove == false || Stopped)
        {
            animator.SetFloat("speed", 0);
            animator.SetFloat("horizontal", 0);
            animator.SetFloat("vertical", 0);
            return;
        }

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
        // Facing up turns Stop 180 degrees, facing down turns it to 0, and horizontal facing gives
        // 90 times the sign of lasthorizontal.
        if (animator.GetFloat("lastvertical") == 1)
        {
            Stop.rotation = Quaternion.Euler(0, 0, 180);

        }
        if (animator.GetFloat("lastvertical") == -1)
        {
            Stop.rotation = Quaternion.Euler(0, 0, 0);

        }
        if (animator.GetFloat("lasthorizontal") != 0)
        {
            Stop.rotation = Quaternion.Euler(0, 0, 90 * animator.GetFloat("lasthorizontal"));
        }
    }

    /// <summary>
    /// Stops the mover and waits for the end of the frame. It then faces the sender by negating the
    /// sender's last facing: a sender with lasthorizontal 1 (facing right) makes this character
    /// face left with -1. After the dialogue it waits until the player no longer blocks it before
    /// moving again.
    /// </summary>
    public override IEnumerator Interact(GameObject Sender)
    {
        LerpScript.canMove = false;
        
        animator.SetFloat("speed", 0);
        yield return new WaitForEndOfFrame();
        animator.SetFloat("lasthorizontal", Sender.GetComponent<Animator>().GetFloat("lasthorizontal") * -1);
        animator.SetFloat("lastvertical", Sender.GetComponent<Animator>().GetFloat("lastvertical") * -1);
        InDialogue = true;
        yield return DialogueManager.Instance.StartDialogue(Sender.transform, Dialogue, true, true);
        InDialogue = false;
        yield return new WaitWhile(() => Stopped);
        LerpScript.canMove = true;
    }

    private IEnumerator SetNewWaypoint()
    {
        // Random.Range with int arguments leaves out the upper bound, so each offset is a whole
        // number from -6 to 5 and Mathf.Round has nothing to change. From a start of (10, 4), the
        // target lies between (4, -2) and (15, 9).
        Target.position = new Vector3(StartPoint.x + Mathf.Round(Random.Range(-6, 6)), StartPoint.y + Mathf.Round(Random.Range(-6,6)), 0);
        // Waiting for a pending path first means an end-of-path flag left over from the previous
        // point does not count as arrival.
        yield return new WaitUntil(() => LerpScript.pathPending);
        yield return new WaitUntil(() => LerpScript.reachedEndOfPath);
        yield return new WaitForSeconds(IdleTime);
        yield return new WaitWhile(() => Stopped);
        // Each cycle starts a fresh coroutine, and the current one ends right after.
        StartCoroutine(SetNewWaypoint());
    }
}
