/*
 * Checks the main menu and app-wide behaviour by driving scenes through Host and reading the game
 * save on disk. It covers Play with and without a save, scene changes that save and fade the
 * loading screen, and saving on focus loss and pause. It also covers the language, music and sound
 * options, the tutorial, resetting the game, and the rate prompt. Tests that count scene loads
 * subscribe to SceneManager.sceneLoaded only after their setup, so loads made by the setup are not
 * counted. The rate-prompt tests set RateUs.RateTime to 0 before entering the house.
 */
using System.IO;
using System.Linq;
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Lerps;
using Assets.Scripts.Managers;
using Assets.Scripts.Tutorial;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Minigames;
using Assets.Scripts.UI.OptionsButtons;
using Example;
using Example.Scenes;
using Ponies;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The main menu, scene changes with saving, the options, the tutorial and the rate prompt.
    /// </summary>
    public class MenuTests : ShopTest
    {
        private string GameSave
        {
            // Tests delete this file, or check whether it exists, to tell whether an action wrote
            // the game save.
            get { return Path.Combine(SaveFolder, "PPNGameData.json"); }
        }

        private static string Label(Button button)
        {
            // Reads the Text on the button's own GameObject, not on a child.
            return button.GetComponent<Text>().text;
        }

        private static Lerper LoadingScreen
        {
            // The tests take a value of 0 after their waits to mean the fade has finished.
            get { return LocationChangeManager.Instance.LoadingScreenBackground; }
        }

        // ---- 1. Main menu Play

        [Fact]
        public void PlayStartsPonyCreationWithoutASaveAndContinuesTheSavedGame()
        {
            Host.Play();
            Assert.Equal(PonyCreationScene.Name, Host.SceneName);
            Host.CreatePony();

            // Once a pony is made, a relaunch and Play go straight to the home scene with that one
            // pony loaded from the save.
            Relaunch(false);
            Host.Play();

            Assert.Equal(HomeScene.Name, Host.SceneName);
            Assert.Single(PoniesManager.Instance.Ponies);
        }

        [Fact]
        public void PlayPressedAgainWhileTheSceneChangeFadesLoadsTheSceneOnce()
        {
            int loads = 0;
            SceneManager.sceneLoaded += (scene, mode) => loads++;

            Host.Click(MainMenuScene.PlayButton);
            Host.Run(0.2f);
            // The second click lands 0.2 s into the first change's fade, and the handler counts
            // only one load.
            Host.Click(MainMenuScene.PlayButton);
            Host.RunUntilScene(PonyCreationScene.Name);
            Host.Run(2f);

            Assert.Equal(1, loads);
            Assert.Equal(PonyCreationScene.Name, Host.SceneName);
            // The extra 2 s let the loading screen fade fully out after the load.
            Assert.Equal(0f, LoadingScreen.Value);
        }

        [Fact]
        public void PlayWithAnUnreadableSaveStaysInTheMenu()
        {
            // Truncated JSON makes the save unreadable. Play then leaves the menu in place and the
            // fade back at 0.
            File.WriteAllText(GameSave, "{ \"PoniesData\": ");

            Host.Click(MainMenuScene.PlayButton);
            Host.Run(2f);

            Assert.Equal(MainMenuScene.Name, Host.SceneName);
            Assert.Equal(0f, LoadingScreen.Value);
        }

        // ---- 2. Changing scenes with save and load

        [Fact]
        public void SceneChangeSavesFadesInLoadsAtTheFadeEndAndFadesOut()
        {
            EnterHome();
            // The save is deleted so that the check at 495 shows the click itself wrote a new one.
            File.Delete(GameSave);

            Host.Click(HomeScene.MinigamesButton);
            Host.Run(1f);
            Host.Click(Object.FindObjectsOfType<MinigameCell>().Single(cell => cell.MinigameIndex == 0).OpenMinigameButton);

            Assert.True(File.Exists(GameSave));
            Host.Run(0.25f);
            Assert.Equal(HomeScene.Name, Host.SceneName);
            // A quarter second later the old scene is still loaded and the fade is partway, so the
            // load waits for the fade to end.
            Assert.InRange(LoadingScreen.Value, 0.1f, 0.9f);
            Assert.True(Host.RunUntilScene(MinigameScenes.JumpingPony));
            Assert.True(LocationChangeManager.Instance.LoadingText.gameObject.activeSelf);
            Host.Run(1f);
            Assert.Equal(0f, LoadingScreen.Value);
            Assert.False(LocationChangeManager.Instance.LoadingText.gameObject.activeSelf);

            // Restart and Play load the home scene from the save written during the change.
            Restart();
            Host.Play();
            Assert.Equal(HomeScene.Name, Host.SceneName);
            Assert.Single(PoniesManager.Instance.Ponies);
        }

        [Theory]
        [InlineData("OnApplicationFocus", false, true)]
        [InlineData("OnApplicationFocus", true, false)]
        [InlineData("OnApplicationPause", true, true)]
        [InlineData("OnApplicationPause", false, false)]
        public void SavesWhenTheAppLosesFocusOrIsPaused(string message, bool value, bool saves)
        {
            EnterHome();
            File.Delete(GameSave);

            // The message goes to the manager's GameObject as Unity would send it. Losing focus
            // (false) or pausing (true) saves, while regaining focus or resuming does not.
            LocationChangeManager.Instance.gameObject.SendMessage(message, value);

            Assert.Equal(saves, File.Exists(GameSave));
        }

        [Fact]
        public void RepeatFromTheMinigameReloadsItWithoutSavingAndResumes()
        {
            EnterHome();
            Host.Click(HomeScene.MinigamesButton);
            Host.Run(1f);
            Host.Click(Object.FindObjectsOfType<MinigameCell>().Single(cell => cell.MinigameIndex == 0).OpenMinigameButton);
            Host.RunUntilScene(MinigameScenes.JumpingPony);
            // The save is deleted after reaching the minigame so that only the repeat could write
            // it again.
            File.Delete(GameSave);
            Object.FindObjectsOfType<GamePauser>().Single().Pause();
            int loads = 0;
            SceneManager.sceneLoaded += (scene, mode) => loads++;

            Host.Click(MinigameScenes.RepeatButton);
            Host.Run(2f);

            Assert.Equal(1, loads);
            Assert.Equal(MinigameScenes.JumpingPony, Host.SceneName);
            // The repeat reloads the scene once, writes no save and sets the time scale back to 1,
            // which the pause had changed.
            Assert.Equal(1f, Time.timeScale);
            Assert.False(File.Exists(GameSave));
        }

        [Fact]
        public void BackInTheMenuTheManagersBuiltAgainGiveWayToTheKeptOnes()
        {
            Host.Play();
            Host.Click(PonyCreationScene.Manager.PrevButton);
            Assert.True(Host.RunUntilScene(MainMenuScene.Name));
            Host.Run(1f);

            // Returning to the menu builds that scene's managers again, but only one
            // LocationChangeManager must remain.
            Assert.Single(Object.FindObjectsOfType<LocationChangeManager>());
            Assert.Equal(0f, LoadingScreen.Value);
            Host.Play();
            Assert.Equal(PonyCreationScene.Name, Host.SceneName);
        }

        // ---- 3. Options: language

        [Fact]
        public void LanguageButtonMovesToTheNextLanguageAndRelabelsTheScreen()
        {
            Assert.Equal("Language: EN", Label(MainMenuScene.LanguageButton));
            Assert.Equal("Pony Care", MainMenuScene.Logo.text);

            Host.Click(MainMenuScene.LanguageButton);

            // One click switches to the second language and relabels every option button and the
            // logo at once.
            Assert.Equal("Язык: RU", Label(MainMenuScene.LanguageButton));
            Assert.Equal("Музыка: Вкл", Label(MainMenuScene.MusicButton));
            Assert.Equal("Звук: Вкл", Label(MainMenuScene.SoundButton));
            Assert.Equal("Сбросить игру", Label(MainMenuScene.ResetGameButton));
            Assert.Equal("Уход за пони", MainMenuScene.Logo.text);

            // A second click goes back to the first language, so the two languages cycle.
            Host.Click(MainMenuScene.LanguageButton);

            Assert.Equal("Language: EN", Label(MainMenuScene.LanguageButton));
            Assert.Equal("Pony Care", MainMenuScene.Logo.text);
        }

        // ---- 4. Options: music and sound

        [Fact]
        public void MusicAndSoundButtonsSwitchAndSayOnOrOff()
        {
            Host.Click(MainMenuScene.MusicButton);
            Host.Click(MainMenuScene.SoundButton);

            Assert.True(AudioManager.Instance.MusicSource.mute);
            // The music button mutes the music source, and the sound button turns SoundOn off.
            Assert.False(AudioManager.Instance.SoundOn);
            Assert.Equal("Music: Off", Label(MainMenuScene.MusicButton));
            Assert.Equal("Sound: Off", Label(MainMenuScene.SoundButton));

            Host.Click(MainMenuScene.LanguageButton);
            Host.Click(MainMenuScene.MusicButton);

            Assert.False(AudioManager.Instance.MusicSource.mute);
            Assert.Equal("Музыка: Вкл", Label(MainMenuScene.MusicButton));
            // The language change relabels the buttons with their current states, so the sound
            // label stays Off in the new language.
            Assert.Equal("Звук: Выкл", Label(MainMenuScene.SoundButton));
        }

        // ---- 5. Options: how to play

        [Fact]
        public void HowToPlayStartsTheTutorialAgainAndResumes()
        {
            EnterHome();
            TutorialController tutorial = TutorialController.Instance;
            // The tutorial is skipped to its last window and closed, so only the pause menu's
            // button brings it back.
            Host.Click(tutorial.TutorialWindows[0].SkipButton);
            Host.Click(tutorial.LastTutorialWindow.SkipButton);
            Host.Run(1f);

            Host.Click(HomeScene.Pauser.GetComponent<Button>());
            Host.Run(0.1f);
            // Pausing sets the time scale to 0 within 0.1 s.
            Assert.Equal(0f, Time.timeScale);
            Button howToPlay = HomeScene.Pauser.PauseMenu.GetComponentInChildren<HowToPlayButton>().GetComponent<Button>();
            Assert.Equal("How to play", Label(howToPlay));
            Host.Click(howToPlay);
            Host.Run(1f);

            Assert.Equal(1f, Time.timeScale);
            Assert.False(HomeScene.Pauser.PauseMenu.activeSelf);
            // How to play resumes time, closes the pause menu and shows the tutorial's overlay
            // image with its first window.
            Assert.True(tutorial.GetComponent<Image>().enabled);
            Assert.Equal(1f, tutorial.TutorialWindows[0].Lerper.Value);
        }

        [Fact]
        public void HowToPlayIsUnavailableWithoutAPony()
        {
            // A fresh game can reach the house through the loot box screen, with no pony made.
            Host.Click(MainMenuScene.LootBoxButton);
            Assert.True(Host.RunUntilScene(LootBoxScene.Name));
            Host.Click(LootBoxScene.Controller.BackButton);
            Assert.True(Host.RunUntilScene(HomeScene.Name));

            Host.Click(HomeScene.Pauser.GetComponent<Button>());
            Button howToPlay = HomeScene.Pauser.PauseMenu.GetComponentInChildren<HowToPlayButton>().GetComponent<Button>();

            // With no pony, the how-to-play button in the pause menu is greyed.
            Assert.False(howToPlay.interactable);
        }

        // ---- 6. Options: reset the game

        [Fact]
        public void ResetDeletesTheGameSaveSoPlayCreatesAPonyAndKeepsTheBalances()
        {
            EnterHome();
            // EnterHome makes a pony, so after the relaunch a save exists and Reset is enabled.
            Relaunch(false);
            int coins = Coins;
            int rubies = Rubies;
            Assert.True(MainMenuScene.ResetGameButton.interactable);

            Host.Click(MainMenuScene.ResetGameButton);
            Host.Click(MainMenuScene.ResetGameYesButton);
            // Confirming the reset deletes the game save, so Play goes back to pony creation, with
            // the price text hidden.
            Assert.False(File.Exists(GameSave));
            Host.Play();

            Assert.Equal(PonyCreationScene.Name, Host.SceneName);
            Assert.False(PonyCreationScene.Manager.PriceText.gameObject.activeSelf);
            Restart();
            // The balances read after Restart match those from before the reset, so coins and
            // rubies outlast the deleted game save.
            Assert.Equal(coins, Coins);
            Assert.Equal(rubies, Rubies);
        }

        [Fact]
        public void ResetWithNoSaveIsGreyedAndLeavesTheGameAsItIs()
        {
            Assert.False(MainMenuScene.ResetGameButton.interactable);

            // With no save, Reset is greyed. Clicking its Yes button directly still leaves Play
            // going to pony creation.
            Host.Click(MainMenuScene.ResetGameYesButton);
            Host.Play();

            Assert.Equal(PonyCreationScene.Name, Host.SceneName);
        }

        // ---- 7. Tutorial

        [Fact]
        public void TutorialShowsItsWindowsInTurnAndIsNotShownAgain()
        {
            EnterHome();
            TutorialController tutorial = TutorialController.Instance;
            TutorialWindow[] windows = tutorial.TutorialWindows;
            Host.Run(1f);
            Assert.Equal(1f, windows[0].Lerper.Value);

            Host.Click(windows[0].NextWindowButton);
            Host.Run(1f);
            Assert.Equal(0f, windows[0].Lerper.Value);
            Assert.Equal(1f, windows[1].Lerper.Value);
            // Moving to the second window turns on the first pony's portrait toggle.
            Assert.True(PoniesManager.Instance.Ponies[0].PonyPortrate.GetComponent<Toggle>().isOn);
            Host.Click(windows[1].NextWindowButton);
            Host.Click(windows[2].NextWindowButton);
            Host.Run(1f);
            Assert.Equal(1f, tutorial.LastTutorialWindow.Lerper.Value);
            Host.Click(tutorial.LastTutorialWindow.SkipButton);
            Assert.False(tutorial.GetComponent<Image>().enabled);
            // Only the skip on the last window hides the overlay and sets Stable.TutorialShowed,
            // so the relaunched game shows no tutorial.
            Assert.True(Stable.TutorialShowed);

            Relaunch(false);
            Host.Play();
            Host.Run(1f);
            Assert.False(TutorialController.Instance.GetComponent<Image>().enabled);
            Assert.Equal(0f, TutorialController.Instance.TutorialWindows[0].Lerper.Value);
        }

        [Fact]
        public void SkipJumpsToTheLastWindow()
        {
            EnterHome();
            TutorialController tutorial = TutorialController.Instance;

            Host.Click(tutorial.TutorialWindows[0].SkipButton);
            Host.Run(1f);

            Assert.Equal(0f, tutorial.TutorialWindows[0].Lerper.Value);
            Assert.Equal(0f, tutorial.TutorialWindows[1].Lerper.Value);
            Assert.Equal(1f, tutorial.LastTutorialWindow.Lerper.Value);
            // Skipping from the first window jumps to the last without marking the tutorial as
            // shown.
            Assert.False(Stable.TutorialShowed);
        }

        [Fact]
        public void HowToPlayInTheMiddleOfTheTutorialStartsItOver()
        {
            EnterHome();
            TutorialController tutorial = TutorialController.Instance;
            Host.Click(tutorial.TutorialWindows[0].NextWindowButton);
            Host.Run(1f);

            Host.Click(HomeScene.Pauser.GetComponent<Button>());
            Host.Click(HomeScene.Pauser.PauseMenu.GetComponentInChildren<HowToPlayButton>().GetComponent<Button>());
            Host.Run(1f);

            // How to play in the middle of the tutorial returns to the first window and hides the
            // second. Next then works from there.
            Assert.Equal(1f, tutorial.TutorialWindows[0].Lerper.Value);
            Assert.Equal(0f, tutorial.TutorialWindows[1].Lerper.Value);
            Host.Click(tutorial.TutorialWindows[0].NextWindowButton);
            Host.Run(1f);
            Assert.Equal(1f, tutorial.TutorialWindows[1].Lerper.Value);
        }

        // ---- 8. Rate us, exit, follow link

        [Fact]
        public void RateUsOpensAfter750SecondsOfPlayAndRatePaysOnce()
        {
            // The count is static (it carries across scene loads); a new launch of the app starts it at 0.
            RateUs.RateTime = 0f;
            EnterHome();
            Host.Run(700f);
            // At 700 s the prompt is still hidden, and by 760 s it is fully shown, so it opens
            // between the two.
            Assert.Equal(0f, RateUs.Instance.Lerper.Value);
            Host.Run(60f);
            Assert.Equal(1f, RateUs.Instance.Lerper.Value);
            int coins = Coins;

            Host.Click(RateUs.Instance.RateUsButton);
            Host.Run(3f);

            Assert.Equal("market://details?id=com.example.ponies", Application.OpenedUrls.Single());
            // Rating opens one address and pays 500 coins. Another 760 s bring no prompt and no
            // second payment.
            Assert.Equal(coins + 500, Coins);
            Assert.Equal(0f, RateUs.Instance.Lerper.Value);
            Host.Run(760f);
            Assert.Equal(0f, RateUs.Instance.Lerper.Value);
            Assert.Equal(coins + 500, Coins);
        }

        [Theory]
        [InlineData("MaybeLater", true)]
        [InlineData("NoThanks", false)]
        public void LaterAsksAgainAfterAnother750SecondsNoThanksNever(string answer, bool asksAgain)
        {
            RateUs.RateTime = 0f;
            EnterHome();
            Host.Run(760f);
            Host.Click(answer == "MaybeLater" ? RateUs.Instance.MaybeLaterButton : RateUs.Instance.NoThanksButton);
            Host.Run(1f);
            Assert.Equal(0f, RateUs.Instance.Lerper.Value);

            Host.Run(760f);

            // Maybe Later shows the prompt again after another 760 s. No Thanks sets
            // Stable.RateUsDisabled and keeps it hidden, and neither answer opens an address.
            Assert.Equal(asksAgain, RateUs.Instance.Lerper.Value == 1f);
            Assert.Equal(!asksAgain, Stable.RateUsDisabled);
            Assert.Empty(Application.OpenedUrls);
        }

        [Fact]
        public void OfflineTheRateWindowWaitsForAConnection()
        {
            RateUs.RateTime = 0f;
            EnterHome();
            Application.internetReachability = NetworkReachability.NotReachable;
            Host.Run(800f);
            // Offline, 800 s pass without the prompt. Once a connection is reported, it shows
            // within one second.
            Assert.Equal(0f, RateUs.Instance.Lerper.Value);

            Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
            Host.Run(1f);

            Assert.Equal(1f, RateUs.Instance.Lerper.Value);
        }

        [Fact]
        public void ExitQuitsAndTheLinkButtonOpensItsAddress()
        {
            Host.Click(MainMenuScene.LinkButton);
            Assert.Equal("https://example.com/ponies/more-games", Application.OpenedUrls.Single());
            // The link button opens exactly one address without quitting, and only the exit button
            // calls quit.
            Assert.False(Application.QuitCalled);

            Host.Click(MainMenuScene.ExitButton);

            Assert.True(Application.QuitCalled);
        }
    }
}
