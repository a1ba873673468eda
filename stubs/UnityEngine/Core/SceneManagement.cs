// Stand-in for the Unity engine: UnityEngine.SceneManagement (scenes are built in code by builders the host
// registers), written from the game's calls.
namespace UnityEngine.SceneManagement
{
    using System;
    using System.Collections.Generic;

    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static Scene activeScene = new Scene("");
        private static string pendingScene;

        /// <summary>Raised after a scene's objects got Awake/OnEnable, before their Start.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Host: the code that builds the scene of that name (run inside Engine.Build on load).</summary>
        public static void Register(string sceneName, Action build)
        {
            builders[sceneName] = build;
        }

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        /// <summary>The load takes place at the end of the next Engine.Step.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!builders.ContainsKey(sceneName))
            {
                throw new ArgumentException("No builder registered for scene '" + sceneName + "'");
            }
            pendingScene = sceneName;
        }

        public static void LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
        }

        /// <summary>Destroys the scene's objects (not DontDestroyOnLoad ones nor prefabs), builds the new one,
        /// then raises sceneLoaded.</summary>
        internal static void LoadPending()
        {
            if (pendingScene == null)
            {
                return;
            }
            string sceneName = pendingScene;
            pendingScene = null;
            Engine.DestroySceneObjects();
            activeScene = new Scene(sceneName);
            Engine.Build(builders[sceneName]);
            sceneLoaded?.Invoke(activeScene, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            activeScene = new Scene("");
            pendingScene = null;
            sceneLoaded = null;
        }
    }
}
