using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player: walks from InputManager's Move values, keeps the walk animator's facing, and starts the
/// Interact of every Interactable on the object it touched last when Interact is pressed.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    /// <summary>
    /// Count of reasons to hold the player still; each caller adds one and takes it away again, so
    /// the player moves only while this is zero or below.
    /// </summary>
    public static int HaltPlayer = 0;

    [SerializeField] float Speed = 5f;

    Animator animator;
    /// <summary>The touched colliders that hold an Interactable, the last entered at the end.</summary>
    readonly List<Collider2D> Touching = new List<Collider2D>();

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        if (HaltPlayer > 0 || InputManager.GamePaused)
        {
            // Held still: idle, keeping the last facing.
            animator.SetFloat("speed", 0);
            animator.SetFloat("horizontal", 0);
            animator.SetFloat("vertical", 0);
            return;
        }

        Vector2 Move = new Vector2(InputManager.PlayerMoveX, InputManager.PlayerMoveY);
        transform.position += (Vector3)(Move * Speed * Time.deltaTime);

        animator.SetFloat("speed", Move.magnitude);
        animator.SetFloat("horizontal", Move.x);
        animator.SetFloat("vertical", Move.y);
        if (Move != Vector2.zero)
        {
            animator.SetFloat("lasthorizontal", Move.x);
            animator.SetFloat("lastvertical", Move.y);
        }

        if (InputManager.InteractPressedThisFrame && Touching.Count > 0)
        {
            foreach (Interactable interactable in Touching[Touching.Count - 1].GetComponents<Interactable>())
            {
                interactable.StartCoroutine(interactable.Interact(gameObject));
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.TryGetComponent(out Interactable _))
        {
            Touching.Add(other);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // A switched-off collider counts as leaving, so an Interactable can end its own use.
        Touching.Remove(other);
    }
}
