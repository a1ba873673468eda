using Assets.Scripts.DailyGift;
using Example.Scenes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// The engine's part of a run: the save folder, the network (a daytime server on loopback), the
    /// scene builders, the first scene, and the player's clicks. Tests reuse it.
    /// </summary>
    public static class Host
    {
        /// <summary>Frame length of the runs the host drives, in seconds.</summary>
        public const float FrameTime = 0.05f;

        public static DaytimeServer TimeServer { get; private set; }

        public static string SceneName
        {
            get { return SceneManager.GetActiveScene().name; }
        }

        /// <summary>
        /// Starts the game afresh on the save folder: the first scene, MainMenu, is loaded and has
        /// run its Start.
        /// </summary>
        public static void Start(string dataPath)
        {
            if (TimeServer == null)
            {
                TimeServer = new DaytimeServer();
                TimeServer.Start();
            }
            NetworkDateTime.Host = TimeServer.Host;
            NetworkDateTime.Port = TimeServer.Port;

            Engine.Reset();
            Application.persistentDataPath = dataPath;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

            Prefabs.Build();
            SceneManager.Register(MainMenuScene.Name, MainMenuScene.Build);
            SceneManager.Register(PonyCreationScene.Name, PonyCreationScene.Build);
            SceneManager.Register(HomeScene.Name, HomeScene.Build);
            SceneManager.Register(LootBoxScene.Name, LootBoxScene.Build);
            SceneManager.Register(MinigameScenes.JumpingPony, MinigameScenes.BuildJumpingPony);
            SceneManager.Register(MinigameScenes.PaintThePony, MinigameScenes.BuildPaintThePony);
            SceneManager.Register(MineScene.Name, MineScene.Build);

            SceneManager.LoadScene(MainMenuScene.Name);
            Engine.Step(FrameTime);
            Engine.Step(FrameTime);
        }

        /// <summary>A pointer click on the button, as the engine's UI delivers it.</summary>
        public static void Click(Button button)
        {
            button.OnPointerClick(null);
        }

        public static void Click(Toggle toggle)
        {
            toggle.OnPointerClick(null);
        }

        /// <summary>
        /// Runs frames until the named scene is loaded and has run its Start; false if that takes
        /// longer than the given simulated time.
        /// </summary>
        public static bool RunUntilScene(string sceneName, float seconds = 10f)
        {
            for (float time = 0f; SceneName != sceneName; time += FrameTime)
            {
                if (time > seconds)
                {
                    return false;
                }
                Engine.Step(FrameTime);
            }
            Engine.Step(FrameTime);
            return true;
        }

        /// <summary>Presses Play in the main menu and runs until the next scene has started.</summary>
        public static void Play()
        {
            Click(MainMenuScene.PlayButton);
            for (float time = 0f; SceneName == MainMenuScene.Name && time < 10f; time += FrameTime)
            {
                Engine.Step(FrameTime);
            }
            Engine.Step(FrameTime);
        }

        /// <summary>Presses Yes on the pony creation screen and runs until the home scene has started.</summary>
        public static void CreatePony()
        {
            Click(PonyCreationScene.Manager.YesButton);
            RunUntilScene(HomeScene.Name);
        }

        public static void Run(float seconds)
        {
            Engine.Run(seconds, FrameTime);
        }

        /// <summary>
        /// The app goes to the background, as a phone's system sends it: focus lost, then paused
        /// (the game saves then).
        /// </summary>
        public static void Background()
        {
            GameObject[] objects = Object.FindObjectsOfType<GameObject>();
            foreach (GameObject gameObject in objects)
            {
                gameObject.SendMessage("OnApplicationFocus", false);
            }
            foreach (GameObject gameObject in objects)
            {
                gameObject.SendMessage("OnApplicationPause", true);
            }
        }
    }
}
