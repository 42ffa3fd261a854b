using UnityEngine;

/// <summary>
/// On the scene loaded right after the game ends, silences the track and music once, then clears
/// the flag.
/// </summary>
public class GameFinished : MonoBehaviour
{
    [SerializeField]
    GameObject track;
    // Start is called before the first frame update
    void Awake()
    {
        if(PersistantPlayerData.GameJustFinished)
        {
            track.SetActive(false);
            MusicManager.Instance.Pause();
            PersistantPlayerData.GameJustFinished = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
