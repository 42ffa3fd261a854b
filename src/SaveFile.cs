using System.IO;
using UnityEngine;

/// <summary>
/// Writes the progress in PersistantPlayerData to a file, one plain value a line.
/// </summary>
public static class SaveFile
{
    public static string SavePath => Path.Combine(Application.persistentDataPath, "save.txt");

    public static void SaveData()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllLines(SavePath, new string[]
        {
            PersistantPlayerData.CurrentScene ?? "",
            PersistantPlayerData.LastSceneEntered ?? "",
            PersistantPlayerData.Act1Intro.ToString(),
            PersistantPlayerData.Act2Intro.ToString(),
            PersistantPlayerData.GameJustFinished.ToString()
        });
    }
}
