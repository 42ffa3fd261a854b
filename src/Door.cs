using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Trigger that takes the player to SceneTarget: door sound, fade out, then the load.
/// </summary>
public class Door : MonoBehaviour
{
    /// <summary>
    /// Doors work only while this is on; cutscenes switch it off until they hand control back.
    /// </summary>
    public static bool EnablePlayer = true;

    /// <summary>
    /// The scene this door leads to; a door with none does nothing.
    /// </summary>
    public string SceneTarget;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Player") || !EnablePlayer || string.IsNullOrEmpty(SceneTarget)) return;
        StartCoroutine(EnterDoor());
    }

    private IEnumerator EnterDoor()
    {
        // The player is held until the load replaces the scene.
        PlayerMovement.HaltPlayer++;
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.PlayOpenDoor());
        yield return SceneFader.Instance.FadeOut();
        PersistantPlayerData.LastSceneEntered = SceneManager.GetActiveScene().name;
        PersistantPlayerData.CurrentScene = SceneTarget;
        SceneManager.LoadScene(SceneTarget);
        PlayerMovement.HaltPlayer--;
    }
}
