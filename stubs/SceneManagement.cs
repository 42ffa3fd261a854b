// Stand-in for the engine's scene manager: LoadScene takes effect at the end of the frame, destroying
// what DontDestroyOnLoad did not keep, and raises sceneLoaded so that the host can build the scene.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static string pending;
        static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) { pending = sceneName; }

        public static Scene GetActiveScene() => active;

        internal static void LoadPending()
        {
            if (pending == null) return;
            active = new Scene { name = pending };
            pending = null;
            foreach (GameObject go in Engine.Objects.Where(o => o.transform.parent == null && !o.keptOnLoad).ToArray())
                go.DestroyTree();
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            pending = null;
            active = new Scene { name = "" };
            sceneLoaded = null;
        }
    }
}
