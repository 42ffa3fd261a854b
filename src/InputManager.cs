/*
 * Turns Input System actions from the "Player" map into static state that other scripts poll: a
 * movement axis pair, one-frame flags for interact and pause, and events fired on each press. The
 * callbacks raise the flags and LateUpdate clears them, so they stay true through that frame's
 * Update calls.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class InputManager : MonoBehaviour
{
    public static InputManager Instance;

    public InputActionAsset Asset;

    public static System.Action Interactpressed;
    public static System.Action PausePressed;

    public static float PlayerMoveX { get; private set; } = 0;
    public static float PlayerMoveY { get; private set; } = 0;

    public static bool InteractPressedThisFrame { get; private set; } = false;

    public static bool PausePressedThisFrame { get; private set; } = false;



    public static bool GamePaused { get; set; } = false;

    public void Start()
    {
        Instance = this;
        Asset.FindActionMap("Player").FindAction("Move").performed += MovePerformed;
        // Binding canceled to the same handler makes releasing the control read (0, 0), which
        // resets both axes.
        Asset.FindActionMap("Player").FindAction("Move").canceled += MovePerformed;

        Asset.FindActionMap("Player").FindAction("Interact").performed += InteractPerformed;

        Asset.FindActionMap("Player").FindAction("Pause").performed += PausePerformed;

    }

    public void Update()
    {

    }

    public void LateUpdate()
    {
        if(InteractPressedThisFrame)
        {
            InteractPressedThisFrame = false;
        }

        if(PausePressedThisFrame)
        {
            PausePressedThisFrame = false;
        }

    }

    private void MovePerformed(InputAction.CallbackContext e)
    {
        Vector2 value = e.action.ReadValue<Vector2>();

        PlayerMoveX = value.x;
        PlayerMoveY = value.y;

    }

    private void InteractPerformed(InputAction.CallbackContext e)
    {
        Interactpressed?.Invoke();
        InteractPressedThisFrame = true;
    }

    private void PausePerformed(InputAction.CallbackContext e)
    {
        PausePressed?.Invoke();
        PausePressedThisFrame = true;
    }

}
