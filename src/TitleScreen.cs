/*
 * Starts play in the scene named in PersistantPlayerData.CurrentScene when one is set, otherwise
 * in the LoadScene field. Exiting saves through SaveFile before quitting.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleScreen : MonoBehaviour
{
    public string LoadScene;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void StartGame()
    {
        // Both null and empty count as no saved scene.
        if (PersistantPlayerData.CurrentScene != null && PersistantPlayerData.CurrentScene != "")
        {
            Debug.Log("loading scene: " + PersistantPlayerData.CurrentScene);
            SceneManager.LoadScene(PersistantPlayerData.CurrentScene);
        }
        else
        {
            SceneManager.LoadScene(LoadScene);
        }
        
    }

    public void ExitGame()
    {
        SaveFile.SaveData();
        Application.Quit();
    }
}
