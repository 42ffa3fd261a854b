/*
 * Plays a homecoming cutscene on start. Ramona and then the player appear with door-closing sounds
 * and walk to MovePoints[0] and MovePoints[1]. After a dialogue, the player turns and leaves
 * through MovePoints[2] with a door-opening sound.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ActIIIHome : Cutscene
{
    [SerializeField] Color color;
    [SerializeField] Transform Ramona;
    [SerializeField] Transform player;
    [SerializeField] Transform[] MovePoints;
    [SerializeField] string Scene;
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
        yield return FlashEnter(color);

        LookUp(Ramona);
        LookUp(player);
        yield return new WaitForSeconds(.5f);
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayCloseDoor());
        StartCoroutine(MoveCharacter(Ramona, MovePoints[0].position));
        // The sprite is enabled in the same frame the walk starts, so Ramona appears as she begins
        // moving.
        Ramona.GetComponent<SpriteRenderer>().enabled=true;
        yield return new WaitForSeconds(1.75f);
        player.GetComponent<SpriteRenderer>().enabled = true;
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayCloseDoor());
        yield return MoveCharacter(player,MovePoints[1].position);
        yield return new WaitForSeconds(.75f);
        LookDown(Ramona);
        yield return Wait(.5f);
        yield return PlayNextDialogue(player,false,true);
        yield return Wait(1f);
        LookRight(player);
        yield return Wait(.75f);
        LookUp(player);
        yield return Wait(.75f);
        yield return MoveCharacter(player, MovePoints[2].position);
        player.GetComponent<SpriteRenderer>().enabled=false;
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayOpenDoor());
        yield return Wait(1);
        yield return FlashLeave();
        // The music fade starts after the flash-out, and three seconds pass before CurrentScene is
        // stored and Scene is loaded.
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.FadeOutTrack());
        yield return Wait(3);
        PersistantPlayerData.CurrentScene = Scene;
        SceneManager.LoadScene(Scene);
    }
}
