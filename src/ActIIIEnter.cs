/*
 * Plays an entrance cutscene on start: the player walks in and looks around, Ramona joins, and
 * both walk to MovePoints[2] together. Arrival there is detected in Update rather than by the
 * walks. Each actor within 0.1 units of that point is hidden with a door sound and flagged. The
 * coroutine waits on both flags before flashing out and loading Scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Cutscene;

public class ActIIIEnter : Cutscene
{
    [SerializeField] Color color;
    [SerializeField] Transform Ramona;
    [SerializeField] Transform player;
    [SerializeField] Transform[] MovePoints;
    [SerializeField] string Scene;
    bool ramonaGone;bool playerGone;
    void Start()
    {
        base.Start();
        StartCoroutine(StartCutScene());
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
        // The gone flag makes this fire once; the check runs every frame from the start, so an
        // actor placed within 0.1 units of MovePoints[2] vanishes immediately.
        if(!ramonaGone&&Vector3.Distance(Ramona.position,MovePoints[2].position)<0.1f){
            MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayOpenDoor());

            Ramona.gameObject.SetActive(false);

            ramonaGone=true;
        }

        if(!playerGone&&Vector3.Distance(player.position,MovePoints[2].position)<.1f){
            MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayOpenDoor());

            player.gameObject.SetActive(false);

            playerGone=true;
        }
    }

    public override IEnumerator StartCutScene()
    {
        incutscene = true;
        yield return FlashEnter(color);

        yield return MoveCharacter(player, MovePoints[0].position);
        LookUp(player);
        yield return new WaitForSeconds(.75f);
        LookLeft(player);
        yield return new WaitForSeconds(.75f);
        LookRight(player);
        yield return MoveCharacter(Ramona,MovePoints[1].position);
        yield return new WaitForSeconds(.5f);

        StartCoroutine(MoveCharacter(Ramona, MovePoints[2].position));
        StartCoroutine(MoveCharacter(player, MovePoints[2].position));


        yield return new WaitUntil(()=>ramonaGone&&playerGone);
        yield return new WaitForSeconds(1);
        yield return FlashLeave();
        PersistantPlayerData.CurrentScene = Scene;
        SceneManager.LoadScene(Scene);
    }
}
