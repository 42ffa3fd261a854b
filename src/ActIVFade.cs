/*
 * Fades the music out and the screen in, holds for 3.5 seconds, fades out, then records scene in
 * PersistantPlayerData before loading it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ActIVFade : MonoBehaviour
{
    [SerializeField] private string scene;
    void Start()
    {
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.FadeOutTrack());
        StartCoroutine(Cutscene());
    }

    void Update()
    {
    }

    private IEnumerator Cutscene()
    {
        yield return SceneFader.Instance.FadeIn();
        yield return new WaitForSeconds(3.5f);
        yield return SceneFader.Instance.FadeOut();
        PersistantPlayerData.CurrentScene = scene;
        SceneManager.LoadScene(scene);

    }
}
