/*
 * Builds either minigame scene. Each Build method first calls BuildCommon for the camera, event
 * system and shared canvas UI. It then creates its controller, passes it to Setup for the score
 * and time limit, and sets the game's own fields. The static Controller is assigned last.
 * BuildCommon returns the camera so the jumping game can attach a following camera to it. Paint
 * the Pony does not use the returned camera.
 */
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Cameras;
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.Properties;
using Assets.Plugins.RichUnity.Spawners;
using Assets.Plugins.RichUnity.Timers;
using Assets.Plugins.RichUnity.UI;
using Assets.Scripts.Games;
using Assets.Scripts.Games.JumpingPony;
using Assets.Scripts.Games.PaintThePony;
using Assets.Scripts.Managers;
using Assets.Scripts.UI.Minigames;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example.Scenes
{
    /// <summary>
    /// The two minigames of the minigame menu. Both have the score and timer texts, the coin and
    /// game-over windows (with the ruby button that doubles the coins), the pause button and the
    /// back-home and repeat buttons.
    /// </summary>
    public static class MinigameScenes
    {
        public const string JumpingPony = "JumpingPony";
        public const string PaintThePony = "PaintThePony";

        public static MinigameController Controller;
        public static Button BackHomeButton;
        public static Button RepeatButton;

        /// <summary>Each click jumps the pony to the side clicked; platforms on that side score.</summary>
        public static void BuildJumpingPony()
        {
            // The camera from BuildCommon is kept so the side-following camera script can be added
            // to it.
            Camera camera = BuildCommon();
            var player = Make.Renderer("Player", null).gameObject.AddComponent<JumpingPonyPlayer>();
            player.JumpPerformer = player.gameObject.AddComponent<JumpPerformer>();
            // The camera follows the player's transform, and the same script is given to the
            // controller as CameraScript.
            var following = camera.gameObject.AddComponent<FollowingSideCamera>();
            following.Target = player.transform;

            var controller = Make.Object<JumpingPonyMinigameController>("JumpingPonyMinigameController");
            // Jumping Pony gets a 30 second limit, which Setup places in the LimitedTimer.
            Setup(controller, 30f);
            controller.PlatformPool = Make.Object<ObjectPool>("PlatformPool");
            controller.PlatformPool.Prefab = Prefabs.Platform;
            controller.PlatformsAmountBeforeTimePickUp = 10;
            controller.Player = player;
            controller.PlatformInitialAmount = 5;
            controller.PlatformPositionDeltaY = 2f;
            controller.PlatformPositionX = 2f;
            // The player is offset from a platform by 0.5 on x and 1 on y.
            controller.PlayerPlatformPositionOffset = new Vector2(0.5f, 1f);
            controller.PlayerJumpHeight = 1f;
            controller.PlayerJumpTime = 0.3f;
            controller.CameraScript = following;
            Controller = controller;
        }

        /// <summary>Click faces to swap their colours until the whole field has one colour.</summary>
        public static void BuildPaintThePony()
        {
            BuildCommon();
            var controller = Make.Object<PaintThePonyMinigameController>("PaintThePonyMinigameController");
            // Paint the Pony gets a 40 second limit, ten seconds more than Jumping Pony.
            Setup(controller, 40f);
            controller.FieldCenter = Make.Object("FieldCenter").transform;
            // The extra time per round lies between 3 and 10 seconds; the minimum must stay below
            // the maximum.
            controller.MinExtraTimeForRound = 3f;
            controller.MaxExtraTimeForRound = 10f;
            controller.DistanceBetweenFaces = 1.5f;
            controller.FirstColorFraction = 0.3f;
            // Faces and splashes each have their own pool, each with its own prefab.
            controller.FacesObjectPool = Make.Object<ObjectPool>("FacesPool");
            controller.FacesObjectPool.Prefab = Prefabs.Face;
            controller.SplashesObjectPool = Make.Object<ObjectPool>("SplashesPool");
            controller.SplashesObjectPool.Prefab = Prefabs.Splash;
            controller.ScoreAddedTextLerper = Make.Lerper(Make.Text("ScoreAddedText", controller.transform).gameObject);
            controller.OnRoundPerformSoundSource = Make.Sound("RoundPerformed", controller.transform);
            Controller = controller;
        }

        private static void Setup(TimeLimitedMinigameController controller, float seconds)
        {
            // Each build creates a new Property, so the score does not carry over from an earlier
            // scene build.
            controller.Score = new Property();
            // Both minigames share these coin and score values because both pass through Setup.
            controller.CoinPerScoreRange = 1;
            controller.ScoreRange = 5;
            // The timer limit is the seconds argument: 30 for Jumping Pony and 40 for Paint the
            // Pony.
            controller.GameTimer = new LimitedTimer { TimeLimit = seconds };
            controller.VictorySoundSource = Make.Sound("Victory", controller.transform);
            // Besides the single victory source, a bundle of two victory sounds is built on the
            // controller's object.
            controller.VictorySoundBundle = Make.Sounds(controller.gameObject, "Victory", 2);
        }

        private static Camera BuildCommon()
        {
            var camera = Make.Object<Camera>("MainCamera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0f, 0f, -10f);
            // Unity UI needs an EventSystem to deliver clicks to the buttons on this canvas.
            Make.Object<EventSystem>("EventSystem");

            Transform canvas = Make.Object<CanvasScaler>("Canvas").transform;
            HomeScene.BuildBalances(canvas);

            var score = Make.Object<MinigamesScoreUI>("ScoreUI", canvas);
            // Both counters start with the text "0".
            score.ScoreText = Make.Text("ScoreText", score.transform, "0");
            score.CoinText = Make.Text("CoinText", score.transform, "0");

            var timer = Make.Object<TimerMinigameUI>("TimerUI", canvas);
            timer.TimerText = Make.Text("TimerText", timer.transform);
            timer.TickClip = Make.Clip("Tick");
            timer.TockClip = Make.Clip("Tock");
            timer.SoundSource = Make.Sound("TimerSound", timer.transform);

            var coinUI = Make.Object<MinigameCoinUI>("CoinUI", canvas);
            coinUI.Lerper = Make.Lerper(coinUI.gameObject);

            var gameOver = Make.Object<MinigameGameOverUI>("GameOverUI", canvas);
            gameOver.WindowLerper = Make.Lerper(gameOver.gameObject);
            gameOver.ScoreAmountText = Make.Text("ScoreAmountText", gameOver.transform);
            gameOver.HighScoreAmountText = Make.Text("HighScoreAmountText", gameOver.transform);
            gameOver.YouEarnedText = Make.Text("YouEarnedText", gameOver.transform);
            gameOver.HighScoreNewIcon = Make.Image("HighScoreNewIcon", gameOver.transform, false).gameObject;
            Button doubleButton = Make.Button("DoubleCoinsButton", gameOver.transform);
            gameOver.DoubleCoinsButton = doubleButton.gameObject.AddComponent<DoubleCoinsButton>();
            gameOver.DoubleCoinsButton.Button = doubleButton;
            // Doubling the coins costs 2.
            gameOver.DoubleCoinsButton.Price = 2;
            // The background Image is read from the button's own object.
            gameOver.DoubleCoinsButton.BackgroundImage = doubleButton.GetComponent<Image>();
            gameOver.DoubleCoinsButton.DeactivatedBackgroundSprite = Make.Sprite("DoubleCoinsOff");
            // GetComponentInChildren finds the button's Text, and the font switcher is added to
            // that Text's object.
            gameOver.DoubleCoinsButton.TextFontSwitcher = doubleButton.GetComponentInChildren<Text>().gameObject.AddComponent<TextFontSwitcher>();
            // The static BackHomeButton refers only to the game-over window's button. The pause
            // menu's own back-home button is built separately below and is not stored.
            BackHomeButton = Make.Button("BackHomeButton", gameOver.transform);
            BackHomeButton.gameObject.AddComponent<BackHomeButton>().Button = BackHomeButton;
            RepeatButton = Make.Button("RepeatButton", gameOver.transform);
            RepeatButton.gameObject.AddComponent<RepeatMinigameButton>().Button = RepeatButton;

            GameObject pauseMenu = Make.Object("PauseMenu", canvas, false);
            // GamePauser is added on the pause button's object and is given the pause menu built
            // just before it.
            var pauser = Make.Button("PauseButton", canvas).gameObject.AddComponent<GamePauser>();
            pauser.PauseMenu = pauseMenu;
            // The resume button is bound to pauser.Resume, so it can only be made after the pauser
            // exists.
            Make.Button("ResumeButton", pauseMenu.transform, pauser.Resume);
            Button pauseBackHome = Make.Button("BackHomeButton", pauseMenu.transform);
            pauseBackHome.gameObject.AddComponent<BackHomeButton>().Button = pauseBackHome;
            return camera;
        }
    }
}
