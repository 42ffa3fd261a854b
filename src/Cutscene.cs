/*
 * Base for scripted scenes: a subclass overrides StartCutScene and chains these coroutines to
 * fade, flash, move the camera or characters, turn characters and play dialogue, with each step
 * first waiting out a pause. Dialogue comes from the Speech components under this object, with
 * DialogueIndex as a cursor. A camera move is split three ways: MoveCamera sets a target and
 * waits, FixedUpdate steps toward it, and Update clears the moving flag on arrival.
 */
using Pathfinding;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Cutscene : MonoBehaviour
{
    [HideInInspector]
    public Transform Player;

    [HideInInspector]
    public Speech[] Conversation;

    [HideInInspector]
    public int DialogueIndex = 0;

    [HideInInspector]
    public Transform Camera;

    Vector3 target;
    float Speed = 0;
    /// <summary>
    /// Set by MoveCamera and cleared by Update once the camera sits on target. MoveCamera's
    /// coroutine waits for it to turn false.
    /// </summary>
    bool moving = false;

    public static bool incutscene;



    public void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player").transform;
        // GetComponentsInChildren includes this object and walks its hierarchy depth first. That
        // order decides which Speech each PlayNextDialogue call plays.
        Conversation = GetComponentsInChildren<Speech>();
        Camera = GameObject.FindGameObjectWithTag("MainCamera").transform;
    }

    public virtual IEnumerator StartCutScene()
    {
        return null;
    }

    //ENUMORATOR FUNCTIONS ########################################################################



    public IEnumerator FlashEnter(Color FlashColor)
    {
        SceneFader.Instance.Cover.color = FlashColor;
        
        SceneFader.Instance.SetCover(true);

        yield return new WaitForSeconds(0.05f);

        SceneFader.Instance.SetCover(false);
    }

    public IEnumerator FlashLeave()
    {
        // The black cover is left up after the wait, so the screen stays covered when this
        // coroutine ends.
        SceneFader.Instance.Cover.color = Color.black;

        SceneFader.Instance.SetCover(true);

        yield return new WaitForSeconds(0.1f);
    }

    public IEnumerator PlayNextDialogue(Transform focus, bool reEnablePlayer = false, bool playsound = true)
    {
        
        yield return new WaitWhile(() => InputManager.GamePaused);
        
        
        // Each call uses the next Speech. DialogueIndex advances only once the dialogue has
        // finished, and a call past the last entry throws IndexOutOfRangeException.
        yield return DialogueManager.Instance.StartDialogue(focus, Conversation[DialogueIndex], playsound, reEnablePlayer);

        DialogueIndex++;
    }

    public void Update()
    {
        if(Camera.position == target && moving && !InputManager.GamePaused)
        {
            moving = false;
        }
    }

    public void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime gives the fixed timestep, so Speed is in units per
        // second. MoveTowards doesn't overshoot, so the camera lands exactly on target and
        // Update's equality check can succeed.
        if(moving && !InputManager.GamePaused)
        Camera.position = Vector3.MoveTowards(Camera.transform.position, target, Speed*Time.deltaTime);
    }
    
    //ANIMATIONS  ########################################

    public void LookLeft(Transform character)
    {

        Animator animation = character.GetComponent<Animator>();

        // Both the last and the current direction floats are set, the same pairs AnimateMove
        // writes while walking.
        animation.SetFloat("lastvertical", 0);
        animation.SetFloat("lasthorizontal", -1);

        animation.SetFloat("vertical", 0);
        animation.SetFloat("horizontal", -1);
        

    }

    public void LookRight(Transform character)
    {
        
        Animator animation = character.GetComponent<Animator>();

        animation.SetFloat("lastvertical", 0);
        animation.SetFloat("lasthorizontal", 1);

        animation.SetFloat("vertical", 0);
        animation.SetFloat("horizontal", 1);


    }

    public void LookUp(Transform character)
    {
        
        Animator animation = character.GetComponent<Animator>();

        animation.SetFloat("lasthorizontal", 0);
        animation.SetFloat("lastvertical", 1);

        animation.SetFloat("horizontal", 0);
        animation.SetFloat("vertical", 1);


    }

    public void LookDown(Transform character)
    {

        Animator animation = character.GetComponent<Animator>();

        animation.SetFloat("lasthorizontal", 0);
        animation.SetFloat("lastvertical", -1);

        animation.SetFloat("horizontal", 0);
        animation.SetFloat("vertical", -1);


    }

    public void FaceCharacter(Animator characterfacing, Animator characterfaced)
    {
        // Each value is the negation of the other character's. If the faced character has
        // lasthorizontal 1, this one gets -1.
        characterfacing.SetFloat("lastvertical", characterfaced.GetFloat("lastvertical") * -1);

        characterfacing.SetFloat("lasthorizontal", characterfaced.GetFloat("lasthorizontal") * -1);

        characterfacing.SetFloat("vertical", characterfaced.GetFloat("vertical") * -1);

        characterfacing.SetFloat("horizontal", characterfaced.GetFloat("horizontal") * -1);

    }

    //Cutscene Events

    public IEnumerator MoveCamera(Vector3 destination, float speed)
    {
        yield return new WaitWhile(() => InputManager.GamePaused);

        moving = true;

        // Only x and y come from destination. z is forced to -10, and Update's arrival test
        // compares against this adjusted point.
        target = new Vector3(destination.x, destination.y, -10);
        Speed = speed;

        yield return new WaitUntil(() => moving == false);
    }

    public IEnumerator FadeIn()
    {
        yield return new WaitWhile(() => InputManager.GamePaused);

        yield return SceneFader.Instance.FadeIn();
    }

    public IEnumerator FadeOut()
    {
        yield return new WaitWhile(() => InputManager.GamePaused);

        yield return SceneFader.Instance.FadeOut();
    }

    public IEnumerator MoveCharacter(Transform character, Vector3 target, Action action = null)
    {
        yield return new WaitWhile(() => InputManager.GamePaused);

        Patrol script = character.GetComponent<Patrol>();

        // With zero delay and the first patrol target moved, the character's Patrol script is
        // pointed at the new position.
        script.delay = 0;

        script.targets[0].position = target;
        
        yield return new WaitForSeconds(0.5f);

        // The coroutine waits for a path request to start, then for AILerp to report the end
        // reached, and only then runs the optional callback.
        yield return new WaitUntil(() => character.GetComponent<AILerp>().pathPending);

        yield return new WaitWhile(() => InputManager.GamePaused);

        yield return new WaitUntil(() => character.GetComponent<AILerp>().reachedEndOfPath);   

        action?.Invoke();
    }

    public IEnumerator PlayEmote(Transform character)
    {
        yield return new WaitWhile(() => InputManager.GamePaused);

        character.gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        character.gameObject.SetActive(false);
    }

    public IEnumerator PlaySoundEffect(AudioClip sound, int voicetomute)
    {
        yield return null;
    }

    public IEnumerator Wait(float time)
    {
        yield return new WaitForSeconds(time);
    }
}
