/*
 * Drives a character's walk animation from its pathfinding motion. Each frame it treats the
 * position change since the last moving frame as the facing direction, and writes speed and
 * direction floats to the Animator. It also freezes AILerp movement and the Animator on the frame
 * the pause menu opens, and restores them on the frame it closes.
 */
using UnityEngine;
using Pathfinding;
using UnityEngine.Rendering.Universal;

public class AnimateMove : MonoBehaviour
{
    [HideInInspector]
    public AILerp LerpScript;
    Vector3 LastPos = Vector3.zero;
    Animator animator;
    bool InDialogue = false;
    [HideInInspector]
    public bool Stopped = false;
    private Vector3 Direction;

    // Start is called before the first frame update
    void Start()
    {
        LerpScript = GetComponent<AILerp>();
        animator = GetComponent<Animator>();
        LastPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if(InDialogue) { return; }
        if(PauseCanvas.PausedThisFrame)
        {
            LerpScript.canMove = false;
            animator.enabled = false;
            Debug.Log("stopped");
        }

        else if(PauseCanvas.UnPausedThisFrame)
        {
            // Movement is only given back if Stopped isn't set, so a stopped character stays still
            // after unpausing while its animation resumes.
            if(!Stopped)
            {
                LerpScript.canMove = true;
            }

            animator.enabled = true;
            Debug.Log("stopped");
        }


        // Motion drives the animation only while a path exists, movement is allowed, the character
        // isn't stopped and the end isn't reached. In every other case the character is shown
        // standing.
        if (LerpScript.hasPath && LerpScript.canMove && !Stopped && !LerpScript.reachedEndOfPath)
        {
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

            // This runs after the x branch, so diagonal motion ends up vertical: a direction of
            // (0.6, 0.8) leaves horizontal at 0 and vertical at 0.8.
            if (Direction.y != 0)
            {
                animator.SetFloat("speed", 1);
                animator.SetFloat("horizontal", 0);
                animator.SetFloat("lasthorizontal", 0);
                animator.SetFloat("vertical", Direction.y);
                animator.SetFloat("lastvertical", Direction.y);
            }

            if(Direction.x == 0 && Direction.y == 0)
            {
                animator.SetFloat("speed", 0f);
                animator.SetFloat("horizontal",0);
                animator.SetFloat("vertical", 0);
            }
        }

        else
        {
            animator.SetFloat("speed", 0f);
            animator.SetFloat("horizontal", 0);
            animator.SetFloat("vertical", 0);
        }
    }

}
