/*
 * Runs when the colony scene starts. Awake turns off Door.EnablePlayer before any Start runs, and
 * the sequence turns it back on at the end. The serialized player walks in out of a flash while
 * the inherited Player has its collider off and is halted. Then the serialized player is
 * deactivated, and Player is shown, faced up for a dialogue line, released, and the music object
 * is turned on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActIVColony : Cutscene
{
    [SerializeField] private Color color;
    [SerializeField] private Transform player;
    [SerializeField] private Transform MovePoint;
    [SerializeField] private GameObject music;

    private bool a = true;
    void Awake()
    {
        Door.EnablePlayer = false;
    
    }
    void Start()
    {
        base.Start();
        StartCoroutine(StartCutScene());
    }

    void Update()
    {
        base.Update();
    }

    public override IEnumerator StartCutScene()
    {
        incutscene = true;
        Player.GetComponent<CircleCollider2D>().enabled = false;
        // Matched by the subtraction near the end, so the halt counter returns to its earlier
        // value.
        PlayerMovement.HaltPlayer += 1;
        LookDown(player);
        yield return FlashEnter(color);
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayCloseDoor());
        player.GetComponent<SpriteRenderer>().enabled = true;
        yield return MoveCharacter(player, MovePoint.position);
        yield return Wait(1.25f);
        player.gameObject.SetActive(false);
        Player.GetComponent<SpriteRenderer>().enabled = true;
        Player.GetComponent<CircleCollider2D>().enabled = true;
        LookUp(Player);
        yield return Wait(.5f);
        yield return PlayNextDialogue(Player);
        // Logs the halt counter as an error entry, before and after the release.
        Debug.LogError(PlayerMovement.HaltPlayer);
        yield return Wait(1f);
        LookDown(Player);
        PlayerMovement.HaltPlayer -= 1;
        Debug.LogError(PlayerMovement.HaltPlayer);
        music.SetActive(true);
        incutscene = false;
        Door.EnablePlayer = true;
    }

}
