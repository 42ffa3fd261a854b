/*
 * Plays the scene-exit cutscene as soon as the object starts. After a colour flash, the player
 * walks to Inesmove[0] and a dialogue plays. Then the player and Ramona walk to Ramonamove[1] at
 * the same time. Each walk's callback hides its actor, plays the door sound and sets a local flag.
 * The coroutine waits for both flags, flashes out, stores Scene in
 * PersistantPlayerData.CurrentScene and loads it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D.Animation;

public class Act1Leave : Cutscene
{
    [SerializeField] Color color;
    [SerializeField] Transform[] Inesmove;
    [SerializeField] Transform[] Ramonamove;
    [SerializeField] Transform Ramona;
    [SerializeField] Transform player;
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
        incutscene = true;
        yield return FlashEnter(color);

        LookLeft(player);
        LookLeft(Ramona);
        yield return new WaitForSeconds(1);

        yield return MoveCharacter(player,Inesmove[0].position);
        yield return new WaitForSeconds(.75f);
        LookRight(Ramona);
        yield return new WaitForSeconds(.25f);
        yield return PlayNextDialogue(player,false,true);
        // Both walks run in parallel, so these flags are the only join point; the WaitUntil below
        // resumes only once both callbacks have set them.
        bool playerGone=false;
        bool ramonaGone = false;
        StartCoroutine(MoveCharacter(Ramona, Ramonamove[1].position, () =>
        {
            Ramona.gameObject.SetActive(false);
            MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayOpenDoor());
            ramonaGone = true;
        }));
        StartCoroutine(MoveCharacter(player, Ramonamove[1].position,()=> { 
            player.gameObject.SetActive(false); 
            MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayOpenDoor());
            playerGone = true;
        }));
        yield return new WaitUntil(() => playerGone && ramonaGone);
        yield return FlashLeave();
        // CurrentScene is written before LoadScene, so the stored value already names the scene
        // being loaded.
        PersistantPlayerData.CurrentScene = Scene;
        incutscene = false;
        SceneManager.LoadScene(Scene);
    }
}
