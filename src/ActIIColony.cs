/*
 * Runs an arrival cutscene the first time the scene starts and, on later starts, jumps straight to
 * its end state. The cutscene hides the inherited Player and walks Ramona and a separate player
 * transform in with door sounds. After a dialogue, both are removed and Player is reactivated.
 * Both paths finish alike: grid1 off, grid2 on, a pathfinding rescan, and NPCs and track enabled.
 * PersistantPlayerData.Act2Intro records that the intro has played.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ActIIColony : Cutscene
{
    [SerializeField] Transform Ramona;
    [SerializeField] Transform player;
    [SerializeField] Transform[] Movepoints;
    [SerializeField] GameObject grid1;
    [SerializeField] GameObject grid2;
    [SerializeField] GameObject track;
    [SerializeField] AstarPath pathfinder;
    [SerializeField] GameObject NPCs;
    void Start()
    {
        base.Start();
        if (!PersistantPlayerData.Act2Intro)
        {
            StartCoroutine(StartCutScene());
        }
        else
        {
            grid1.SetActive(false);
            grid2.SetActive(true);
            // Scan runs after the grid swap, so the pathfinding graph is built with grid2 active
            // rather than grid1.
            pathfinder.Scan();
            NPCs.SetActive(true);
            track.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
    }

    public override IEnumerator StartCutScene()
    {
        incutscene = true;
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.FadeOutTrack());

        Player.gameObject.SetActive(false);

        // Raised here and lowered near the end; the two must stay paired or movement stays halted.
        PlayerMovement.HaltPlayer++;


        LookDown(Ramona);
        LookDown(player);

        yield return new WaitForSeconds(.5f);
        Ramona.GetComponent<SpriteRenderer>().enabled=true;
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayCloseDoor());

        LookDown(Ramona);
        StartCoroutine(MoveCharacter(Ramona, Movepoints[0].position));
        yield return new WaitForSeconds(1.5f);
        player.GetComponent<SpriteRenderer>().enabled = true;
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayCloseDoor());
        yield return MoveCharacter(player, Movepoints[1].position);
        yield return new WaitForSeconds(.25f);
        LookLeft(Ramona);
        yield return PlayNextDialogue(player,false,true);
        yield return new WaitForSeconds(.5f);
        yield return MoveCharacter(Ramona, Movepoints[2].position);
        Ramona.gameObject.SetActive(false);
        player.gameObject.SetActive(false);
        Player.gameObject.SetActive(true);
        LookRight(Player);

        grid1.SetActive(false);
        grid2.SetActive(true);
        pathfinder.Scan();

        NPCs.SetActive(true);
        track.SetActive(true);
        PlayerMovement.HaltPlayer--;
        incutscene = false;
        // Set last, so if the cutscene is cut off before this point the next start replays it.
        PersistantPlayerData.Act2Intro = true;
    }
}
