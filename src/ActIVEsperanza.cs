/*
 * Fades the music, flashes in with color, and walks the player to two points with a sound in
 * between. Julieta then appears at a door with a close sound, speaks, leaves with an open sound
 * and returns three seconds later. The costumes change by swapping SpriteLibraryAsset values:
 * Julieta's while she is hidden, then the player's and hers together. The sequence ends with a
 * flash and loads Scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D.Animation;

public class ActIVEsperanza : Cutscene
{
    [SerializeField] private Color color;
    [SerializeField] private Transform player;
    [SerializeField] private Transform[] MovePoint;
    [SerializeField] private Transform Julieta;

    [SerializeField] private SpriteLibraryAsset bunny;
    [SerializeField] private SpriteLibraryAsset julietaBunny;
    [SerializeField] private SpriteLibraryAsset julieta;
    [SerializeField] private string Scene;

    private AudioSource source;
    void Start()
    {
        base.Start();
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.FadeOutTrack());
        source = GetComponent<AudioSource>();
        StartCoroutine(StartCutScene());
    }

    void Update()
    {
        base.Update();
    }

    public override IEnumerator StartCutScene()
    {
        yield return FlashEnter(color);
        yield return MoveCharacter(player, MovePoint[0].position);
        source.Play();
        yield return Wait(1.5f);
        yield return MoveCharacter(player, MovePoint[1].position);
        yield return Wait(1.5f);
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayCloseDoor());

        LookDown(Julieta);
        Julieta.GetComponent<SpriteRenderer>().enabled = true;
        yield return Wait(1f);
        yield return PlayNextDialogue(player);
        yield return new WaitForSeconds(.5f);
        LookUp(Julieta);
        yield return Wait(.5f);
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayOpenDoor());
        Julieta.GetComponent<SpriteRenderer>().enabled = false;

        // Changed while her renderer is off, so she reappears using julietaBunny.
        Julieta.GetComponent<SpriteLibrary>().spriteLibraryAsset = julietaBunny;

        yield return Wait(3f);
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayCloseDoor());
        LookDown(Julieta);
        LookUp(player);
        Julieta.GetComponent<SpriteRenderer>().enabled = true;
        yield return Wait(1f);
        // The player takes the bunny library and Julieta goes back to julieta at the same moment.
        player.GetComponent<SpriteLibrary>().spriteLibraryAsset = bunny;
        Julieta.GetComponent<SpriteLibrary>().spriteLibraryAsset = julieta;
        yield return Wait(1f);
        yield return PlayNextDialogue(player);
        yield return Wait(1f);
        yield return FlashLeave();

        PersistantPlayerData.CurrentScene = Scene;
        SceneManager.LoadScene(Scene);
    }
}
