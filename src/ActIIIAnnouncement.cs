/*
 * Plays an announcement cutscene on start. After a colour flash, Ramona walks to her mark, and the
 * player follows 0.85 seconds later. The coroutine waits for both arrival flags before turning
 * them to face up. The officer then walks to MovePoints[2] and speaks. Ramona and the player both
 * head for MovePoints[3], and the scene flashes out into Scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Cutscene;

public class ActIIIAnnouncement : Cutscene
{
    [SerializeField] Color color;
    [SerializeField] Transform Ramona;
    [SerializeField] Transform player;
    [SerializeField] Transform[] MovePoints;
    [SerializeField] Transform officer;
    bool playerArrived;bool ramonaArrived;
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
        StartCoroutine(MoveCharacter(Ramona, MovePoints[1].position,()=>{ ramonaArrived=true; }));
        yield return new WaitForSeconds(.85f);
        StartCoroutine(MoveCharacter(player, MovePoints[0].position,()=>{playerArrived=true;}));

        yield return new WaitUntil(()=>playerArrived&&ramonaArrived);
        yield return new WaitForSeconds(.1f);
        LookUp(Ramona);
        yield return new WaitForSeconds(.1f);
        LookUp(player);
        yield return MoveCharacter(officer,MovePoints[2].position);
        yield return new WaitForSeconds(.5f);
        yield return PlayNextDialogue(officer, false, true);
        yield return Wait(.75f);
        // Ramona's walk is not awaited; only the player's arrival gates the flash-out.
        StartCoroutine(MoveCharacter(Ramona, MovePoints[3].position));
        yield return MoveCharacter(player, MovePoints[3].position);
        yield return new WaitForSeconds(1);
        yield return FlashLeave();
        PersistantPlayerData.CurrentScene = Scene;
        SceneManager.LoadScene(Scene);
    }
}
