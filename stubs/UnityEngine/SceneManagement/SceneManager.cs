// Stand-in for the Unity engine (UnityEngine.SceneManagement): only what the game calls. See the README.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    // Scenes are built by code the player registers under the scene's name (there are no scene files here).
    public static class SceneManager
    {
        static readonly List<string> names = new List<string> { null, "DontDestroyOnLoad" };
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active;

        internal static readonly Scene dontDestroyOnLoad = new Scene(1);
        internal static readonly List<Scene> loaded = new List<Scene>();
        internal static string NameOf(int handle) => handle > 0 && handle < names.Count ? names[handle] : null;

        // The host's part: what LoadSceneAsync(name) builds, with the new scene active while it runs.
        public static void Register(string name, Action build) => builders[name] = build;

        public static Scene GetActiveScene() => active;

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.IsValid() || scene == dontDestroyOnLoad) return false;
            active = scene;
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            for (int i = names.Count - 1; i > 1; i--) if (names[i] == name) return new Scene(i);
            return default;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!builders.TryGetValue(sceneName, out var build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (var s in loaded) foreach (var g in s.GetRootGameObjects()) Object.DestroyImmediate(g);
                loaded.Clear();
            }
            names.Add(sceneName);
            var scene = new Scene(names.Count - 1);
            loaded.Add(scene);
            var wasActive = active;
            active = scene;
            try { build(); }
            finally { if (mode == LoadSceneMode.Additive) active = wasActive; }
            return new AsyncOperation { isDone = true, progress = 1f };
        }
    }
}
