/*
 * Shows two splash screens one after the other and then loads the title screen. After a one-second
 * wait, each screen fades in, holds for two seconds, fades out and is hidden. Each yield on a
 * SceneFader fade waits for that fade to finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class OpeningScreens : MonoBehaviour
{
    public GameObject controller;
    public GameObject Unity;

    // Start is called before the first frame update
    IEnumerator Start()
    {
        yield return new WaitForSeconds(1.0f);
        yield return SceneFader.Instance.FadeIn();

        yield return new WaitForSeconds(2.0f);
        yield return SceneFader.Instance.FadeOut();

        Unity.SetActive(false);
        yield return new WaitForSeconds(0.5f);


        controller.SetActive(true);
        yield return SceneFader.Instance.FadeIn();

        yield return new WaitForSeconds(2.0f);
        yield return SceneFader.Instance.FadeOut();

        controller.SetActive(false);
        yield return new WaitForSeconds(0.5f);

        SceneManager.LoadScene("Title screen");
    }
}
