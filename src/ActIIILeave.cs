/*
 * Plays a departure cutscene on start. After a colour flash, Ramona appears with a door-closing
 * sound and walks to her mark, and the player follows 1.75 seconds later. A dialogue plays. Ramona
 * then walks to MovePoints[2] and on to MovePoints[3], while the player walks to MovePoints[3] in
 * parallel. The flash-out and scene load wait only for the player's walk.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Cutscene;

public class ActIIILeave : Cutscene
{
    [SerializeField] Transform Ramona;
    [SerializeField] Transform player;
    [SerializeField] Transform[] MovePoints;
    [SerializeField] Color color;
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
        LookDown(Ramona);
        LookDown(player);
        Ramona.GetComponent<SpriteRenderer>().enabled=true;
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayCloseDoor());
        StartCoroutine(MoveCharacter(Ramona, MovePoints[1].position));
        yield return new WaitForSeconds(1.75f);
        LookDown(player);
        player.GetComponent<SpriteRenderer>().enabled = true;
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayCloseDoor());
        yield return MoveCharacter(player, MovePoints[0].position);
        yield return Wait(.25f);
        LookUp(Ramona);
        yield return PlayNextDialogue(player,false,true);
        yield return MoveCharacter(Ramona, MovePoints[2].position);
        // This second walk is started without waiting, so it overlaps the player's walk below.
        StartCoroutine(MoveCharacter(Ramona, MovePoints[3].position));

        yield return MoveCharacter(player, MovePoints[3].position);
        yield return new WaitForSeconds(.75f);
        yield return FlashLeave();
        PersistantPlayerData.CurrentScene = Scene;
        SceneManager.LoadScene(Scene);
    }
}
