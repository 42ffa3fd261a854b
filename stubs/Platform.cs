// Stand-in for the game engine's platform classes (Debug, Screen, Cursor, Application) and the
// inspector attributes: they keep what is set on them; the console takes the log.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1440;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; private set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class Application
    {
        /// <summary>Raised by Quit; a host ends its run on it.</summary>
        public static event Action quitting;

        /// <summary>Settable here, so a host can point saves at a folder of its own.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "game-data");

        public static void Quit() { quitting?.Invoke(); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
