/*
 * Static fields keep scene names and act-intro and game-finished flags for the whole session,
 * across scene loads; a serializable struct holds one dialogue line's text, speaker name and
 * border colour.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public static class PersistantPlayerData
{
    public static string CurrentScene;
    public static string LastSceneEntered;
    public static bool Act1Intro = false;
    public static bool Act2Intro = false;
    public static bool GameJustFinished = false;
}

[Serializable]
public struct conversation
{
    public string Text;
    public Color Bordercolour;
    public string name;
}
