/*
 * Fades the music out, then fades in and waits until Anim is called before showing the player
 * sprite. It walks the player to two points with pauses and turns, hides the sprite as a door
 * sound and flash play, and loads Scene after recording it in PersistantPlayerData. The music fade
 * runs on MusicManager's own object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ActIVBed : Cutscene
{
    private bool FinishedAnimation;

    [SerializeField] private Transform player;
    [SerializeField] private Transform[] Playermove;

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

    /// <summary>
    /// Sets the flag that StartCutScene waits on; nothing in this class calls it.
    /// </summary>
    public void Anim()
    {
        FinishedAnimation = true;
    }

    public override IEnumerator StartCutScene()
    {
        incutscene = true;
        StartCoroutine(FadeIn());
        yield return new WaitUntil(() => FinishedAnimation);
        player.GetComponent<SpriteRenderer>().enabled = true;
        LookRight(player);
        yield return new WaitForSeconds(2f);
        yield return MoveCharacter(player, Playermove[0].position);
        LookUp(player);
        yield return new WaitForSeconds(1.5f);
        LookLeft(player);
        yield return new WaitForSeconds(.5f);
        yield return MoveCharacter(player, Playermove[1].position);
        player.GetComponent<SpriteRenderer>().enabled = false;
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayOpenDoor());
        yield return FlashLeave();
        yield return Wait(1.5f);
        incutscene = false;
        // Recorded before the load so the data already names the new scene when it starts.
        PersistantPlayerData.CurrentScene = Scene;
        SceneManager.LoadScene(Scene);
    }
}
