/*
 * Plays the opening on start: a fade-in with camera pans and a dialogue anchored on point. A last
 * pan is then started alongside FadeOut, before CurrentScene is stored and Scene is loaded.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ActIOpening : Cutscene
{
    public Transform Ramona;
    [SerializeField] string Scene;
    [SerializeField] Color color;
    [SerializeField] Transform point;
    void Start()
    {
        base.Start();
        StartCoroutine(StartCutScene());
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();    
    }

    public override IEnumerator StartCutScene()
    {
        incutscene = true;

        yield return new WaitForSeconds(.05f);
        StartCoroutine(FadeIn());


        yield return MoveCamera(new Vector2(0, 0), 2);
        // The dialogue waits while InputManager.GamePaused is true, so it cannot begin during a
        // pause.
        yield return new WaitWhile(()=>InputManager.GamePaused);
        yield return PlayNextDialogue(point,false,true);

        yield return MoveCamera(new Vector2(2, 0),2);

        StartCoroutine(MoveCamera(new Vector2(14, 0),0.5f));
        yield return FadeOut();
        PersistantPlayerData.CurrentScene = Scene;

        incutscene = false;

        SceneManager.LoadScene(Scene);
    }
}
