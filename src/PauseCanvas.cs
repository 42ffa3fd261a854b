/*
 * Toggles pause on each InputManager.PausePressed event. The mask shows first and the menu after a
 * short delay; unpausing reverses that order. Other scripts can read the static flags to see a
 * change within the frame, and LateUpdate clears them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseCanvas : MonoBehaviour
{
    public static bool PausedThisFrame;
    public static bool UnPausedThisFrame;
    public GameObject PauseUI;
    public GameObject PauseMask;
    private bool canpause = true;


    private void OnEnable()
    {
        InputManager.PausePressed += PauseEvent;
    }

    private void OnDisable()
    {
        InputManager.PausePressed -= PauseEvent;
    }

    public void PauseEvent()
    {
        // canpause is false during the 0.15-second transition, so presses in that window are
        // dropped instead of starting a second coroutine.
        if (!canpause)
        {
            return;
        }
        if (!InputManager.GamePaused)
        {
            StartCoroutine(PauseGame());
        }
        else if (InputManager.GamePaused)
        {
            StartCoroutine(UnPauseGame());
        }
    }

    private void LateUpdate()
    {
        PausedThisFrame = false;
        UnPausedThisFrame = false;
    }

    IEnumerator PauseGame()
    {
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayLowBeep());

        canpause = false;
        InputManager.GamePaused = true;
        PauseMask.SetActive(true);
        PausedThisFrame = true;
        // WaitForSecondsRealtime ignores Time.timeScale, so the delay lasts the same whatever the
        // time scale is.
        yield return new WaitForSecondsRealtime(.150f);
        PauseUI.SetActive(true);
        canpause = true;
    }

    public IEnumerator UnPauseGame()
    {
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayLowBeep());

        canpause = false;
        PauseUI.SetActive(false);
        UnPausedThisFrame = true;
        yield return new WaitForSecondsRealtime(.150f);
        PauseMask.SetActive(false);
        // GamePaused stays true until the mask is gone, so play resumes only after the full
        // transition.
        InputManager.GamePaused = false;
        canpause = true;
    }

    public void ButtonResume()
    {
        StartCoroutine(UnPauseGame());
    }

    public void ButtonExit()
    {
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayLowBeep());
        InputManager.GamePaused = false;
        DialogueManager.IsInDialogue = false;
        SceneManager.LoadScene("Title screen");
        // LoadScene finishes on a later frame, so this reset still runs in the current scene.
        PlayerMovement.HaltPlayer = 0;
    }
}
