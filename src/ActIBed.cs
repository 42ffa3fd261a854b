/*
 * Plays a wake-up cutscene on start. A fade-in runs alongside a camera move, and then the sequence
 * blocks until Anim is called. The player is then shown and walks to Playermove[0]. Its sprite
 * library is set to normal while the bunny sprite appears. The player speaks, walks to
 * Playermove[1] and is hidden before the flash-out loads Scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D.Animation;
using Color = UnityEngine.Color;

public class ActIBed : Cutscene
{
    [SerializeField] Transform player;
    [SerializeField] Transform[] Playermove;
    [SerializeField] SpriteLibraryAsset normal;
    [SerializeField] SpriteRenderer bunny;
    [SerializeField] string Scene;
    bool FinishedAnimation;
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

    /// <summary>
    /// Sets the flag that StartCutScene waits on; if nothing calls this, the cutscene stays blocked
    /// after the camera move.
    /// </summary>
    public void Anim()
    {
        FinishedAnimation = true;
    }

    public override IEnumerator StartCutScene()
    {
        incutscene = true;
        // FadeIn is started but not awaited, so it overlaps the camera move.
        StartCoroutine(FadeIn());

        LookRight(player);
        yield return MoveCamera(new Vector3(0, 0), 2);

        yield return new WaitUntil(() => FinishedAnimation);

        player.GetComponent<SpriteRenderer>().enabled = true;

        yield return new WaitForSeconds(1);
        yield return MoveCharacter(player, Playermove[0].position);
        LookRight(player);
        yield return new WaitForSeconds(.5f);
        bunny.enabled = true;
        player.GetComponent<SpriteLibrary>().spriteLibraryAsset = normal;
        yield return new WaitForSeconds(.5f);
        LookUp(player);
        yield return new WaitForSeconds(0.5f);
        yield return PlayNextDialogue(player,false,true);

        yield return new WaitForSeconds(.25f);

        yield return MoveCharacter(player,Playermove[1].position);

        player.GetComponent<SpriteRenderer>().enabled = false;

        MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayOpenDoor());

        yield return FlashLeave();
        incutscene = false;
        PersistantPlayerData.CurrentScene = Scene;
        SceneManager.LoadScene(Scene);
    }
}
