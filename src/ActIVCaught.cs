/*
 * A capture cutscene. The player walks in, then Ramona and a soldier move on separate coroutines
 * whose completion callbacks set local flags the main sequence waits on, while dialogue plays in
 * turn. The soldier object is then swapped with a separate sprite renderer that flickers against
 * it. After that the music pauses and a sound plays under two firing sprites, and the scene
 * flashes out before loading Scene. Update is empty, so the base Update is not called here.
 */
using System.Collections;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ActIVCaught : Cutscene
{
    [SerializeField] private Sprite Fire1;
    [SerializeField] private Sprite Fire2;
    private AudioSource source;
    [SerializeField] private Transform player;
    [SerializeField] private Transform Soldier;
    [SerializeField] private SpriteRenderer soldierSprite;

    [SerializeField] private Transform Ramona;

    [SerializeField] private Transform[] MovePoints;

    [SerializeField] private string Scene;
    void Start()
    {
        base.Start();
        source = GetComponent<AudioSource>();

        StartCoroutine(StartCutScene());
    }

    void Update()
    {
            
    }

    public override IEnumerator StartCutScene()
    {
        yield return MoveCharacter(player, MovePoints[0].position);
        yield return Wait(1f);
        LookDown(player);
        // Captured by the lambda, so the callback passed to MoveCharacter can set it when Ramona
        // arrives.
        bool ramonaArrived = false;
        StartCoroutine(MoveCharacter(Ramona, MovePoints[1].position, () =>
        {
            ramonaArrived = true;
        }));

        yield return new WaitUntil(() => ramonaArrived);
        yield return PlayNextDialogue(player);
        bool soldierArrived = false;
        StartCoroutine(MoveCharacter(Soldier, MovePoints[2].position, () =>
        {
            soldierArrived = true;
        }));

        // The player and Ramona turn toward the soldier while it is still walking; only the later
        // WaitUntil needs it to have arrived.
        yield return new WaitForSeconds(1f);
        LookRight(player);
        yield return Wait(.25f);
        LookRight(Ramona);
        yield return new WaitUntil(() => soldierArrived);

        yield return PlayNextDialogue(player);

        yield return MoveCharacter(Ramona, MovePoints[3].position);
        LookRight(Ramona);
        yield return PlayNextDialogue(player, false, false);
        yield return Wait(.35f);
        Soldier.gameObject.SetActive(false);
        soldierSprite.enabled = true;
        yield return PlayNextDialogue(player);
        // Speeds up the player's AILerp to 9 for the run that follows.
        player.GetComponent<AILerp>().speed = 9;

        yield return Wait(.5f);
        LookLeft(Ramona);
        yield return Wait(.25f);
        StartCoroutine(MoveCharacter(Ramona, MovePoints[4].position));
        StartCoroutine(MoveCharacter(player, MovePoints[5].position));
        yield return new WaitForSeconds(.5f);
        StartCoroutine(PlayNextDialogue(player));
        // Subtracts one from the shared halt counter; this class adds no hold of its own.
        PlayerMovement.HaltPlayer -= 1;
        // The soldier object and the separate sprite swap places twice, 0.6 seconds apart, ending
        // with the still sprite shown.
        soldierSprite.enabled = false;
        Soldier.gameObject.SetActive(true);
        yield return new WaitForSeconds(.6f);
        soldierSprite.enabled = true;
        Soldier.gameObject.SetActive(false);
        yield return new WaitForSeconds(.3f);

        MusicManager.Instance.Pause();

        source.Play();

        // Two firing frames shown for 0.1 seconds each.
        soldierSprite.sprite = Fire1;
        yield return Wait(.1f);
        soldierSprite.sprite = Fire2;
        yield return Wait(.1f);

        yield return FlashLeave();

        yield return Wait(4.5f);

        PersistantPlayerData.CurrentScene = Scene;
        SceneManager.LoadScene(Scene);
    }

}
