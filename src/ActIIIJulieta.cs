/*
 * Plays a two-part cutscene on start. The first part fades in alongside a camera move, plays one
 * Julieta dialogue and fades out. After a pause, the music object is activated and a colour flash
 * opens the second part. In it, Ramona enters, more dialogue plays, and Ramona and the player
 * leave through MovePoint[1]. Julieta then walks to two further marks before a closing dialogue
 * anchored on this object and a flash-out into Scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Cutscene;

public class ActIIIJulieta : Cutscene
{
    [SerializeField] Transform Ramona;
    [SerializeField] Transform player;
    [SerializeField] Transform Julieta;
    [SerializeField] Transform[] MovePoint;
    [SerializeField] Color color;
    [SerializeField] string Scene;
    [SerializeField] GameObject music;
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
        StartCoroutine(FadeIn());

        LookLeft(player);
        LookDown(Julieta);
        LookLeft(Ramona);
        yield return MoveCamera(Vector3.zero, 2);
        yield return new WaitForSeconds(1);

        yield return PlayNextDialogue(Julieta, false, true);
        yield return new WaitForSeconds(1.5f);

        yield return FadeOut();

        yield return new WaitForSeconds(2.5f);
        // The music object is enabled during the gap between FadeOut and FlashEnter.
        music.SetActive(true);
        yield return FlashEnter(color);

        yield return new WaitForSeconds(.75f);

        yield return PlayNextDialogue(Julieta, false, true);

        yield return new WaitForSeconds(.25f);
        LookRight(player);
        LookRight(Julieta);

        yield return new WaitForSeconds(.25f);
        Ramona.GetComponent<SpriteRenderer>().enabled=true;
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayCloseDoor());

        yield return MoveCharacter(Ramona, MovePoint[0].position);

        yield return PlayNextDialogue(Julieta, false, true);
        yield return new WaitForSeconds(.5f);

        // These exit callbacks hide each actor and play the door sound but set no flag, so the
        // sequence continues after a fixed 3.25-second wait rather than on their arrival.
        StartCoroutine(MoveCharacter(Ramona, MovePoint[1].position, () =>
        {
            MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayOpenDoor());
            Ramona.gameObject.SetActive(false);
        }));

        StartCoroutine(MoveCharacter(player, MovePoint[1].position, () =>
        {
            MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayOpenDoor());
            player.gameObject.SetActive(false);

        }));

        yield return new WaitForSeconds(3.25f);
        yield return MoveCharacter(Julieta, MovePoint[2].position);
        yield return new WaitForSeconds(.25f);
        LookLeft(Julieta);
        yield return new WaitForSeconds(.75f);
        yield return MoveCharacter(Julieta, MovePoint[3].position);
        yield return new WaitForSeconds(.25f);
        LookRight(Julieta);
        yield return new WaitForSeconds(.5f);

        // The last dialogue is anchored on the cutscene's own transform rather than on a
        // character.
        yield return PlayNextDialogue(this.transform, false, true);
        yield return new WaitForSeconds(.25f);

        yield return FlashLeave();
        PersistantPlayerData.CurrentScene = Scene;
        SceneManager.LoadScene(Scene);
    }
}
