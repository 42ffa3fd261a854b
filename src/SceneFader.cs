using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton for the cover over the screen that scenes fade in from and out to.
/// </summary>
public class SceneFader : MonoBehaviour
{
    public static SceneFader Instance;

    public Image Cover;

    [SerializeField] float FadeTime = 1f;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows or hides the cover as it is, keeping its colour.
    /// </summary>
    public void SetCover(bool state)
    {
        Cover.enabled = state;
    }

    /// <summary>
    /// Shows the scene: the cover goes from opaque black to clear, then hides.
    /// </summary>
    public IEnumerator FadeIn()
    {
        yield return Fade(1, 0);
        SetCover(false);
    }

    /// <summary>
    /// Covers the scene: the cover goes from clear to opaque black and stays on.
    /// </summary>
    public IEnumerator FadeOut()
    {
        yield return Fade(0, 1);
    }

    IEnumerator Fade(float from, float to)
    {
        SetCover(true);
        for (float t = 0; t < FadeTime; t += Time.deltaTime)
        {
            Cover.color = new Color(0, 0, 0, Mathf.Lerp(from, to, t / FadeTime));
            yield return null;
        }
        Cover.color = new Color(0, 0, 0, to);
    }
}
