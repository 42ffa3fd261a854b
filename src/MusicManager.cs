using System.Collections;
using UnityEngine;

/// <summary>
/// Singleton for the music track and the shared sound effects; its coroutines are started on it so
/// they outlive the scripts that ask for them.
/// </summary>
public class MusicManager : MonoBehaviour
{
    public static MusicManager Instance;

    /// <summary>
    /// The sources that play the music track.
    /// </summary>
    public AudioSource[] MainChannel;
    public AudioSource SoundEffects;

    public AudioClip OpenDoor;
    public AudioClip CloseDoor;
    public AudioClip LowBeep;

    [SerializeField] float FadeTime = 1f;

    void Awake()
    {
        Instance = this;
    }

    public IEnumerator PlayOpenDoor()
    {
        yield return PlaySound(OpenDoor);
    }

    public IEnumerator PlayCloseDoor()
    {
        yield return PlaySound(CloseDoor);
    }

    public IEnumerator PlayLowBeep()
    {
        yield return PlaySound(LowBeep);
    }

    IEnumerator PlaySound(AudioClip clip)
    {
        // Volume scales with two settings on a 0–15 range, as the cutscenes scale theirs.
        SoundEffects.volume = (SettingsPreferences.SFXVolume / 15f) * (SettingsPreferences.MasterVolume / 15f);
        SoundEffects.clip = clip;
        SoundEffects.Play();
        yield break;
    }

    /// <summary>
    /// Lowers the track to silence over FadeTime, stops it and puts the volume back for the next
    /// track.
    /// </summary>
    public IEnumerator FadeOutTrack()
    {
        float[] Volumes = new float[MainChannel.Length];
        for (int i = 0; i < MainChannel.Length; i++)
        {
            Volumes[i] = MainChannel[i].volume;
        }

        for (float t = 0; t < FadeTime; t += Time.deltaTime)
        {
            for (int i = 0; i < MainChannel.Length; i++)
            {
                MainChannel[i].volume = Mathf.Lerp(Volumes[i], 0, t / FadeTime);
            }
            yield return null;
        }

        for (int i = 0; i < MainChannel.Length; i++)
        {
            MainChannel[i].Stop();
            MainChannel[i].volume = Volumes[i];
        }
    }

    public void Pause()
    {
        foreach (AudioSource source in MainChannel)
        {
            source.Pause();
        }
    }
}
