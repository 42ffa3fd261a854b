/*
 * Plays a cutscene on start in which Ramona and the player enter with door-closing sounds and
 * Julieta walks to Movepoints[2] and speaks. Julieta then leaves towards Movepoints[3], and the
 * player follows 1.3 seconds later. Arrival is detected in Update: each actor within 0.1 units of
 * Movepoints[3] is deactivated once with a door sound and flagged. The coroutine waits on both
 * flags before the flash-out loads Scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Cutscene;

public class ActIIIPaula : Cutscene
{
    [SerializeField] Transform Ramona;
    [SerializeField] Transform player;
    [SerializeField] Transform Julieta;
    [SerializeField] Transform[] Movepoints;
    [SerializeField] Color color;
    [SerializeField] string Scene;
    bool julietaGone; bool playerGone;
    void Start()
    {
        base.Start();
        StartCoroutine(StartCutScene());
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
        // The flag limits the door sound and deactivation to one frame; Ramona is not checked, so
        // only Julieta and the player gate the ending.
        if(!julietaGone&&Vector3.Distance(Julieta.position,Movepoints[3].position)<0.1f){
            MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayOpenDoor());
            Julieta.gameObject.SetActive(false);
            julietaGone=true;
        }

        if(!playerGone&&Vector3.Distance(player.position,Movepoints[3].position)<0.1f){
            MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayOpenDoor());
            player.gameObject.SetActive(false);
            playerGone=true;
        }
    }

    public override IEnumerator StartCutScene()
    {
            incutscene = true;
            LookUp(Ramona);
            LookUp(player);
            // Ramona's sprite stays off during the flash and is turned on together with the door
            // sound after it.
            Ramona.GetComponent<SpriteRenderer>().enabled=false;
            yield return FlashEnter(color);

            yield return Wait(.5f);
            MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayCloseDoor());
            Ramona.GetComponent<SpriteRenderer>().enabled = true;
            StartCoroutine(MoveCharacter(Ramona, Movepoints[0].position));


            Ramona.GetComponent<SpriteRenderer>().enabled = true;
            yield return new WaitForSeconds(1.5f);
            MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayCloseDoor());
            player.GetComponent<SpriteRenderer>().enabled = true;
            yield return MoveCharacter(player, Movepoints[1].position);
            yield return new WaitForSeconds(.5f);

            yield return MoveCharacter(Julieta, Movepoints[2].position);
            yield return PlayNextDialogue(Julieta, false, true);
            StartCoroutine(MoveCharacter(Julieta, Movepoints[3].position));
            yield return new WaitForSeconds(1.3f);
            StartCoroutine(MoveCharacter(player, Movepoints[3].position));
        yield return new WaitUntil(()=>julietaGone&&playerGone);
        yield return new WaitForSeconds(1.2f);
        yield return FlashLeave();
        PersistantPlayerData.CurrentScene = Scene;
        SceneManager.LoadScene(Scene);
    }
}
