/*
 * Fades the music and the screen in and walks the soldier to the first point. It turns the soldier
 * up, right and up, then starts two more moves without waiting for them, overlapping the last one
 * with the fade-out, and loads Scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ActIVBlood : Cutscene
{
    [SerializeField] private Transform soldier;
    [SerializeField] private Transform[] MovePoints;
    [SerializeField] private string Scene;
    void Start()
    {
        base.Start();
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.FadeOutTrack());
        StartCoroutine(StartCutScene());
    }

    private void Update()
    {
        base.Update();
    }

    public override IEnumerator StartCutScene()
    {
        StartCoroutine(FadeIn());
        yield return Wait(1.5f);
        yield return MoveCharacter(soldier, MovePoints[0].position);
        yield return Wait(1f);
        LookUp(soldier);
        yield return Wait(1f);
        LookRight(soldier);
        yield return Wait(.75f);
        LookUp(soldier);
        yield return Wait(.5f);
        // These moves run on their own: the fixed waits, not arrival, decide when the next step
        // starts, so the final move may still be running when the fade ends.
        StartCoroutine(MoveCharacter(soldier, MovePoints[1].position));
        yield return Wait(1.45f);
        StartCoroutine(MoveCharacter(soldier, MovePoints[2].position));
        yield return Wait(.75f);
        
        yield return FadeOut();
        
        PersistantPlayerData.CurrentScene = Scene;
        SceneManager.LoadScene(Scene);
    }
}
