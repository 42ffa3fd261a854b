/*
 * Runs the first-visit living-room cutscene, or applies its end state directly when
 * PersistantPlayerData.Act1Intro is already set. In the cutscene, Ramona walks to RamonaMove[0]
 * and speaks. The music pauses while the phone rings and two emotes play. After a second dialogue,
 * she runs to RamonaMove[1] and is deactivated. The ending turns music on and Collision off,
 * lowers HaltPlayer, turns Door.EnablePlayer back on and sets Act1Intro, so later starts take the
 * else branch.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ActILivingRoom : Cutscene
{
    [SerializeField] Transform Ramona;
    [SerializeField] Transform[] RamonaMove;
    [SerializeField] AudioSource phone;
    [SerializeField] SpriteRenderer tv;
    [SerializeField] Transform PhoneEmote;
    [SerializeField] Transform DoorEmote;
    [SerializeField] GameObject Collision;
    [SerializeField] Color color;
    [SerializeField] GameObject music;
    [SerializeField] GameObject music2;
    void Start()
    {
        base.Start();
        // Scales by both settings out of 15: SFXVolume 9 with MasterVolume 15 gives 1 × 0.6 × 1 =
        // 0.6, and both at 15 give 1.
        phone.volume = 1 * (SettingsPreferences.SFXVolume / 15f)*(SettingsPreferences.MasterVolume/15f);
        if (!PersistantPlayerData.Act1Intro)
        {
            // Door.EnablePlayer stays off until the last steps of the cutscene.
            Door.EnablePlayer = false;
            StartCoroutine(StartCutScene());
        }
        else
        {
            tv.enabled = false;
            Ramona.gameObject.SetActive(false);
            Collision.SetActive(false);
            music2.SetActive(false);
            music.SetActive(true);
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
        tv.enabled = true;

        LookLeft(Player);
        LookUp(Ramona);
        // The player object is inactive during FlashEnter and is re-enabled and halted only
        // afterwards.
        Player.gameObject.SetActive(false);
        yield return FlashEnter(color);
        Player.gameObject.SetActive(true);
        PlayerMovement.HaltPlayer++;

        yield return new WaitForSeconds(1);
        LookRight(Ramona);

        yield return MoveCharacter(Ramona,RamonaMove[0].position);
        tv.enabled = false;
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayOpenDoor());

        yield return new WaitForSeconds(.75f);
        LookRight(Ramona);

        yield return PlayNextDialogue(Ramona,false,true);
        MusicManager.Instance.Pause();
        phone.Play();
        StartCoroutine(PlayEmote(DoorEmote));
        StartCoroutine(PlayEmote(PhoneEmote));
        yield return new WaitForSeconds(1.5f);

        LookUp(Ramona);
        yield return new WaitForSeconds(.5f);
        LookUp(Player);
        yield return new WaitForSeconds(.5f);
        LookRight(Ramona);

        yield return PlayNextDialogue(Ramona,false,false);

        // Raising the AILerp speed to 5 makes this second walk faster than the first.
        Ramona.GetComponent<Pathfinding.AILerp>().speed = 5;

        yield return StartCoroutine(MoveCharacter(Ramona, RamonaMove[1].position));

        Ramona.gameObject.SetActive(false);
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayOpenDoor());

        yield return new WaitForSeconds(2);
        phone.Stop();
        music.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        Collision.SetActive(false);
        PlayerMovement.HaltPlayer--;
        PersistantPlayerData.Act1Intro = true;
        Door.EnablePlayer = true;
        incutscene = false;
    }
}
