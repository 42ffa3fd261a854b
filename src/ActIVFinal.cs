/*
 * Ending sequence. It fades in for two dialogues at point, then fades out and hides the night
 * object. Next, title, credit1 and credit2 are each shown by fading in, holding for 2.5 seconds
 * and fading out. Before the music object is turned on, every MainChannel source has its clip
 * cleared. Finally it clears progress fields in PersistantPlayerData, marks the game as finished
 * and loads the title screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ActIVFinal : MonoBehaviour
{
    [SerializeField] private Speech Dialogue1;
    [SerializeField] private Speech Dialogue2;
    [SerializeField] private Transform point;
    [SerializeField] private GameObject title;
    [SerializeField] private GameObject credit1;
    [SerializeField] private GameObject credit2;
    [SerializeField] private GameObject music;
    [SerializeField] private GameObject night;
    void Start()
    {
        StartCoroutine(Cutscene());
    }

    void Update()
    {
    }

    private IEnumerator Cutscene()
    {
        yield return SceneFader.Instance.FadeIn();
        yield return new WaitForSeconds(2.5f);
        yield return DialogueManager.Instance.StartDialogue(point, Dialogue1, true, false);
        yield return new WaitForSeconds(2.5f);
        yield return DialogueManager.Instance.StartDialogue(point, Dialogue2, true, false);
        yield return new WaitForSeconds(1f);
        yield return SceneFader.Instance.FadeOut();
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.FadeOutTrack());
        night.SetActive(false);
        title.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        // Clears the clip on every MainChannel source, 2.5 seconds after the track fade started
        // and before music is turned on.
        foreach (AudioSource audioSource in MusicManager.Instance.MainChannel)
        {
            audioSource.clip = null;
        }
        music.SetActive(true);
        yield return SceneFader.Instance.FadeIn();
        yield return new WaitForSeconds(2.5f);
        yield return SceneFader.Instance.FadeOut();
        title.SetActive(false);
        credit1.SetActive(true);
        yield return new WaitForSeconds(1f);
        yield return SceneFader.Instance.FadeIn();
        yield return new WaitForSeconds(2.5f);
        yield return SceneFader.Instance.FadeOut();
        credit1.SetActive(false);
        credit2.SetActive(true);
        yield return new WaitForSeconds(.5f);
        yield return SceneFader.Instance.FadeIn();
        yield return new WaitForSeconds(2.5f);
        yield return SceneFader.Instance.FadeOut();
        yield return new WaitForSeconds(.5f);
        // Nulls CurrentScene and LastSceneEntered and clears both intro flags, so no scene or
        // intro state from the finished run is kept.
        PersistantPlayerData.GameJustFinished = true;
        PersistantPlayerData.CurrentScene = null;
        PersistantPlayerData.Act1Intro = false;
        PersistantPlayerData.Act2Intro = false;
        PersistantPlayerData.LastSceneEntered = null;
        
        SceneManager.LoadScene("Title screen");

    }
}
