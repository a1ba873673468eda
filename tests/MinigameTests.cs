/*
 * Drives the minigame menu, Jumping Pony, Paint the Pony, the game-over window and the mine with
 * simulated clicks, taps and elapsed time, then checks scene state, scores, coin and ruby totals
 * and saved data. The helpers at the top find scene objects and feed input: menu cells sorted left
 * to right, the next platform by its height, and the faces of the minority colour. Each test first
 * walks from the home scene into its game through OpenMinigame or EnterMine. Several tests call
 * Restart after play to check that what was paid and recorded survives a reload. EnterHome, Coins,
 * Rubies and Restart come from the ShopTest base.
 */
using System.Linq;
using Assets.Scripts.Coins;
using Assets.Scripts.Games;
using Assets.Scripts.Games.JumpingPony;
using Assets.Scripts.Games.PaintThePony;
using Assets.Scripts.Managers;
using Assets.Scripts.MineWork;
using Assets.Scripts.UI.Minigames;
using Example;
using Example.Scenes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>The minigame menu, Jumping Pony, Paint the Pony, the minigame results and the mine.</summary>
    public class MinigameTests : ShopTest
    {
        private static MinigameCell[] Cells()
        {
            // Sorting by local x gives the menu's left-to-right order, and the callers index into
            // it. The title assertion in the menu test shows that index 0 is Jumping Pony and
            // index 1 is Paint the Pony.
            return Object.FindObjectsOfType<MinigameCell>().OrderBy(cell => cell.transform.localPosition.x).ToArray();
        }

        /// <summary>From the main menu: into the house, opens the minigame menu and presses the game's cell.</summary>
        private void OpenMinigame(string sceneName)
        {
            EnterHome();
            Host.Click(HomeScene.MinigamesButton);
            // Gives the menu a second to open before its cells are looked up.
            Host.Run(1f);
            // Any scene name other than Jumping Pony picks cell 1, so this choice covers only the
            // two games the menu shows.
            Host.Click(Cells()[sceneName == MinigameScenes.JumpingPony ? 0 : 1].OpenMinigameButton);
            Assert.True(Host.RunUntilScene(sceneName));
        }

        /// <summary>A tap on the left or right half of the screen.</summary>
        private static void Tap(bool right)
        {
            // The press lands at the centre of the chosen half: x is a quarter or three quarters
            // of the screen width, and y is mid-height.
            Input.mousePosition = new Vector3(right ? Screen.width * 0.75f : Screen.width * 0.25f, Screen.height / 2f, 0f);
            Input.SetMouseButton(0, true);
            // Press and release each get their own frame step, so the game sees the button down in
            // one frame and up in the next, which counts as a single tap.
            Engine.Step(Host.FrameTime);
            Input.SetMouseButton(0, false);
            Engine.Step(Host.FrameTime);
        }

        /// <summary>The platform the pony jumps to after the given number of jumps (they stand 2 apart).</summary>
        private static JumpingPonyPlatform NextPlatform(int jumps)
        {
            // Platforms are matched by world y. After n jumps the target stands at 2*(n+1): n=0
            // looks for y=2 and n=3 looks for y=8. The 0.01 tolerance absorbs float error, and
            // Single throws if no platform, or more than one, sits at that height.
            return Object.FindObjectsOfType<JumpingPonyPlatform>().Single(platform => Mathf.Abs(platform.transform.position.y - 2f * (jumps + 1)) < 0.01f);
        }

        /// <summary>Taps the side of each next platform.</summary>
        private static void JumpRight(int times)
        {
            for (int i = 0; i < times; i++)
            {
                // Tapping the side given by the platform's Right flag lands the jump and scores
                // one point. The loop index also serves as the number of jumps already made.
                Tap(NextPlatform(i).Right);
            }
        }

        private static JumpingPonyMinigameController Jumping
        {
            // The shared controller is cast to the game's type, which throws if another minigame
            // is loaded, so use it only once the matching scene is open.
            get { return (JumpingPonyMinigameController) MinigameScenes.Controller; }
        }

        private static PaintThePonyMinigameController Painting
        {
            get { return (PaintThePonyMinigameController) MinigameScenes.Controller; }
        }

        private static PaintingFace[] Faces()
        {
            return Object.FindObjectsOfType<PaintingFace>();
        }

        /// <summary>The faces of the field's colour that fewer faces have (by body colour).</summary>
        private static PaintingFace[] OddFaces()
        {
            // Faces are grouped by the colour of their first sprite and the smallest group is
            // taken, which is the colour to press to make the field one colour. On the opening
            // 4-face field split 3 to 1, this yields the single odd face. OrderBy is stable, so on
            // equal counts the group met first wins.
            return Faces().GroupBy(face => face.FaceSprites[0].color).OrderBy(group => group.Count()).First().ToArray();
        }

        private static void Press(Component target)
        {
            // SendMessage calls OnMouseDown on the object's scripts directly, so no raycast from
            // the mouse position is involved.
            target.gameObject.SendMessage("OnMouseDown");
        }

        // ---- jobs ----

        [Fact]
        public void MenuShowsACellPerMinigameAndOpensItsScene()
        {
            EnterHome();
            Host.Click(HomeScene.MinigamesButton);
            Host.Run(1f);
            MinigameCell[] cells = Cells();
            Assert.Equal(new[] { "Jumping Pony", "Paint the Pony" }, cells.Select(cell => cell.Title.text));
            Assert.Equal(new[] { "JumpingPonyIcon", "PaintThePonyIcon" }, cells.Select(cell => cell.Icon.sprite.name));
            // On the first visit, only the second cell shows the New badge.
            Assert.Equal(new[] { false, true }, cells.Select(cell => cell.NewIcon.gameObject.activeSelf));

            Host.Click(cells[1].OpenMinigameButton);
            Assert.True(Host.RunUntilScene(MinigameScenes.PaintThePony));
            Assert.IsType<PaintThePonyMinigameController>(MinigameScenes.Controller);
        }

        [Fact]
        public void JumpingPonyScoresOnTheSideOfTheNextPlatformUntilTimeRunsOut()
        {
            OpenMinigame(MinigameScenes.JumpingPony);
            // Two seconds pass with no input, and the game stays in Preparation with its timer
            // off; the round starts on the first tap, as the next checks show.
            Host.Run(2f);
            Assert.Equal(GameController.GameStates.Preparation, Jumping.State);
            Assert.False(Jumping.GameTimer.TimerOn);

            Tap(NextPlatform(0).Right);
            Assert.Equal(GameController.GameStates.Play, Jumping.State);
            Assert.True(Jumping.GameTimer.TimerOn);
            Assert.Equal(1, (int) Jumping.Score);
            // Tapping the opposite side of platform 1 scores nothing. The next aim is still at
            // platform 2, so a miss counts as a jump for the height lookup.
            Tap(!NextPlatform(1).Right);
            Assert.Equal(1, (int) Jumping.Score);
            Tap(NextPlatform(2).Right);
            Assert.Equal("2", MinigamesScoreUI.Instance.ScoreText.text);

            // 31 s outlasts the 30 s round, whose timer shows 00:30 at the start, so the game ends
            // in Defeat and the display reads 00:00.
            Host.Run(31f);
            Assert.Equal(GameController.GameStates.Defeat, Jumping.State);
            Assert.Equal("00:00", TimerMinigameUI.Instance.TimerText.text);
            Assert.Equal("2", MinigameGameOverUI.Instance.ScoreAmountText.text);

            // A tap after defeat changes neither the state nor the score.
            Tap(NextPlatform(3).Right);
            Assert.Equal((GameController.GameStates.Defeat, 2), (Jumping.State, (int) Jumping.Score));
            Restart();
            // The high score is read back after the reload under the "Jumping Pony" key.
            Assert.Equal(2, Stable.MinigamesData.MinigamesDict["Jumping Pony"].HighScore);
        }

        [Fact]
        public void PaintThePonyRoundEndsWhenTheFieldHasOneColour()
        {
            OpenMinigame(MinigameScenes.PaintThePony);
            Assert.Equal(4, Faces().Length);
            // The opening field is 2x2 with exactly two colours.
            Assert.Equal(2, Faces().Select(face => face.FaceSprites[0].color).Distinct().Count());
            PaintingFace odd = OddFaces().Single();
            Host.Run(1f);
            float time = Painting.GameTimer.Time;

            // Pressing the single odd face makes the field one colour and ends the round. It
            // scores 10 per face of the 4-face field, giving 40, and grows the field to 6 faces.
            // Time counts elapsed seconds, so the bonus lowers it: Mathf.Lerp(3, 10, 2/26) is
            // about 3.54 s, which is more than 3.
            Press(odd);
            Assert.Equal(40, (int) Painting.Score);
            Assert.Equal(6, Faces().Length);
            Assert.True(Painting.GameTimer.Time < time - 3f);
        }

        [Fact]
        public void GameOverPaysAndSavesCoinsAndHighScoreAndRubiesDoubleTheCoins()
        {
            OpenMinigame(MinigameScenes.JumpingPony);
            int coins = Coins;
            int rubies = Rubies;
            JumpRight(10);
            // Ten points show 2 coins. Together with 5 points giving 1 coin and 4 giving 0 in the
            // later tests, this fits one coin per five points, rounded down.
            Assert.Equal("2", MinigamesScoreUI.Instance.CoinText.text);
            Host.Run(31f);

            MinigameGameOverUI gameOver = MinigameGameOverUI.Instance;
            // A lerp value of 1 means the game-over window has fully slid in.
            Assert.Equal(1f, gameOver.WindowLerper.Value);
            Assert.Equal("10", gameOver.ScoreAmountText.text);
            Assert.Equal("10", gameOver.HighScoreAmountText.text);
            Assert.True(gameOver.HighScoreNewIcon.activeSelf);
            Assert.Equal("You earned 2@", gameOver.YouEarnedText.text);
            // The 2 coins are added to the balance at game over, before any button is pressed.
            Assert.Equal(coins + 2, Coins);

            // Doubling here adds another 2 coins, takes 2 rubies and disables the button, so it
            // can be used once.
            Host.Click(gameOver.DoubleCoinsButton.Button);
            Assert.Equal("You earned 4@", gameOver.YouEarnedText.text);
            Assert.Equal(coins + 4, Coins);
            Assert.Equal(rubies - 2, Rubies);
            Assert.False(gameOver.DoubleCoinsButton.Button.interactable);

            Host.Click(MinigameScenes.BackHomeButton);
            Assert.True(Host.RunUntilScene(HomeScene.Name));
            // After the return home and a reload, the doubled coins, the spent rubies and the high
            // score of 10 are all still present.
            Restart();
            Assert.Equal(coins + 4, Coins);
            Assert.Equal(rubies - 2, Rubies);
            Assert.Equal(10, Stable.MinigamesData.MinigamesDict["Jumping Pony"].HighScore);
        }

        // ---- rules: score to coins, high score, repeat ----

        [Fact]
        public void RepeatStartsAFreshGameAndOnlyAHigherScoreIsARecord()
        {
            OpenMinigame(MinigameScenes.JumpingPony);
            JumpRight(3);
            Host.Run(31f);
            // A score of 3 is a record when no earlier score exists.
            Assert.True(MinigameGameOverUI.Instance.HighScoreNewIcon.activeSelf);

            // Repeat reloads the same scene: after 2 s it is back in Preparation with the score at
            // 0.
            Host.Click(MinigameScenes.RepeatButton);
            Host.Run(2f);
            Assert.Equal(MinigameScenes.JumpingPony, Host.SceneName);
            Assert.Equal(GameController.GameStates.Preparation, Jumping.State);
            Assert.Equal(0, (int) Jumping.Score);

            JumpRight(3);
            Host.Run(31f);
            MinigameGameOverUI gameOver = MinigameGameOverUI.Instance;
            Assert.Equal("3", gameOver.ScoreAmountText.text);
            Assert.Equal("3", gameOver.HighScoreAmountText.text);
            // Matching the earlier 3 is not a new record, so the badge stays off; only a higher
            // score sets it.
            Assert.False(gameOver.HighScoreNewIcon.activeSelf);
        }

        [Fact]
        public void NoCoinsLeaveNothingToDouble()
        {
            OpenMinigame(MinigameScenes.JumpingPony);
            int rubies = Rubies;
            JumpRight(4);
            Host.Run(31f);
            DoubleCoinsButton doubleCoins = MinigameGameOverUI.Instance.DoubleCoinsButton;
            // Four points earn 0 coins, so the doubling button is disabled and shows its off
            // sprite.
            Assert.Equal("You earned 0@", MinigameGameOverUI.Instance.YouEarnedText.text);
            Assert.False(doubleCoins.Button.interactable);
            Assert.Equal("DoubleCoinsOff", doubleCoins.BackgroundImage.sprite.name);

            // A click on the disabled button leaves the rubies untouched.
            Host.Click(doubleCoins.Button);
            Assert.Equal(rubies, Rubies);
        }

        [Fact]
        public void DoubleCoinsWithoutRubiesCannotBePressedAndTheEarnedCoinIsSavedAtGameOver()
        {
            OpenMinigame(MinigameScenes.JumpingPony);
            // Adding 1 minus the current balance leaves exactly 1 ruby whatever the start: 5 +
            // (−4) = 1.
            MasterOfCoin.Instance.RubyValue.AddValue(-Rubies + 1);
            int coins = Coins;
            JumpRight(5);
            Host.Run(31f);
            Button button = MinigameGameOverUI.Instance.DoubleCoinsButton.Button;
            Assert.False(button.interactable);
            // When doubling cannot be afforded, the ruby display's video button animator is
            // switched on.
            Assert.True(RubyDisplay.Instance.VideoButtonAnimator.enabled);

            Host.Click(button);
            // Five points pay 1 coin; the refused double leaves both the coin and the single ruby
            // as they were.
            Assert.Equal(coins + 1, Coins);
            Assert.Equal(1, Rubies);
            Assert.Equal("You earned 1@", MinigameGameOverUI.Instance.YouEarnedText.text);

            Restart();
            // The coin paid at game over is still there after a reload without any doubling.
            Assert.Equal(coins + 1, Coins);
        }

        // ---- rules: timers ----

        [Fact]
        public void TimerStopsWhilePausedAndBlinksInTheLastFifth()
        {
            OpenMinigame(MinigameScenes.JumpingPony);
            TimerMinigameUI timer = TimerMinigameUI.Instance;
            Assert.Equal("00:30", timer.TimerText.text);
            // The first tap starts the timer, and 10.5 s later the display shows 00:20 in white.
            Tap(true);
            Host.Run(10.5f);
            Assert.Equal("00:20", timer.TimerText.text);
            Assert.Equal(Color.white, timer.TimerText.color);

            float time = Jumping.GameTimer.Time;
            Host.Click(GamePauser.Instance.GetComponent<Button>());
            Host.Run(5f);
            // While the game is paused for 5 s, the elapsed time does not move.
            Assert.Equal(time, Jumping.GameTimer.Time);
            Host.Click(GamePauser.Instance.PauseMenu.transform.Find("ResumeButton").GetComponent<Button>());

            // This runs until 24.5 s have elapsed; with about 10.5 s already counted, that is 14 s
            // more. The remaining 5.5 s displays as 00:06, and one further second leaves 4.5 s,
            // shown as 00:05.
            Host.Run(24.5f - time);
            Assert.Equal("00:06", timer.TimerText.text);
            // In the last fifth of the round (6 s of 30), the display alternates each second
            // between red with the tick clip and white with the tock clip.
            Assert.Equal(Color.red, timer.TimerText.color);
            Assert.Same(timer.TickClip, timer.SoundSource.SoundClip);
            Host.Run(1f);
            Assert.Equal("00:05", timer.TimerText.text);
            Assert.Equal(Color.white, timer.TimerText.color);
            Assert.Same(timer.TockClip, timer.SoundSource.SoundClip);
            // At 4.5 s remaining the round is still in Play.
            Assert.Equal(GameController.GameStates.Play, Jumping.State);
        }

        // ---- rules: Paint the Pony rounds ----

        /// <summary>Columns/rows a round's field may have (round 6 on: any of 2-6 columns and 2-5 rows).</summary>
        private static readonly (int, int)[][] RoundSizes =
        {
            new[] { (2, 2) },
            new[] { (2, 3), (3, 2) },
            new[] { (2, 4), (3, 4), (4, 2), (4, 3) },
            new[] { (3, 4), (3, 5), (4, 3), (5, 3) },
            new[] { (4, 5), (5, 5), (5, 4) },
        };

        [Fact]
        public void EachRoundScoresTenAFaceAddsTimeAndGrowsTheField()
        {
            OpenMinigame(MinigameScenes.PaintThePony);
            int score = 0;
            for (int round = 1; round <= 6; round++)
            {
                PaintingFace[] faces = Faces();
                // Counting distinct x and y positions gives the columns and rows, and requiring
                // their product to equal the face count checks that the field is a full grid.
                int columns = faces.Select(face => face.transform.position.x).Distinct().Count();
                int rows = faces.Select(face => face.transform.position.y).Distinct().Count();
                Assert.Equal(faces.Length, columns * rows);
                // The first five rounds must match the size table at index round − 1; from round 6
                // on, only the column and row ranges are checked.
                if (round <= RoundSizes.Length)
                {
                    Assert.Contains((columns, rows), RoundSizes[round - 1]);
                }
                else
                {
                    Assert.InRange(columns, 2, 6);
                    Assert.InRange(rows, 2, 5);
                }

                float time = Painting.GameTimer.Time;
                foreach (PaintingFace face in OddFaces())
                {
                    Press(face);
                }
                // Each round adds 10 per face of the field just cleared. For example, 2x2 gives
                // 40, and a following 2x3 field adds 60 for a total of 100.
                score += faces.Length * 10;
                Assert.Equal(score, (int) Painting.Score);
                Assert.Equal(score.ToString(), MinigamesScoreUI.Instance.ScoreText.text);
                // The bonus grows from 3 s to 10 s as the new field goes from 4 to 30 faces, and
                // Mathf.Lerp clamps beyond that. For 6 faces, 3 + 7·2/26 ≈ 3.54 s; for 30 faces it
                // is 10 s.
                float extra = Mathf.Lerp(3f, 10f, (Faces().Length - 4) / 26f);
                // The trailing 3 compares the floats to three decimal places.
                Assert.Equal(time - extra, Painting.GameTimer.Time, 3);
            }
        }

        [Fact]
        public void AFaceOfTheBiggerColourOnlyFlipsBack()
        {
            OpenMinigame(MinigameScenes.PaintThePony);
            PaintingFace odd = OddFaces().Single();
            PaintingFace other = Faces().First(face => face != odd);
            Color colour = other.FaceSprites[0].color;

            // Pressing a face of the larger colour turns it into the odd colour, giving a 2-to-2
            // split that does not end the round.
            Press(other);
            Assert.Equal(odd.FaceSprites[0].color, other.FaceSprites[0].color);
            // A second press flips the face back. Neither press scores, the field keeps its 4
            // faces and play continues.
            Press(other);
            Assert.Equal(colour, other.FaceSprites[0].color);
            Assert.Equal(0, (int) Painting.Score);
            Assert.Equal(4, Faces().Length);
            Assert.Equal(GameController.GameStates.Play, Painting.State);
        }

        // ---- the mine ----

        private void EnterMine()
        {
            EnterHome();
            Host.Click(HomeScene.MineButton);
            Assert.True(Host.RunUntilScene(MineScene.Name));
        }

        /// <summary>Taps the pick; the pick's swing runs between taps.</summary>
        private static void Hit(int times = 1)
        {
            for (int i = 0; i < times; i++)
            {
                Press(MineScene.Pick);
                // Waiting 0.2 s between presses lets each swing finish before the next tap.
                Host.Run(0.2f);
            }
        }

        /// <summary>Lets the spawned coins spin and fly to the coin counter.</summary>
        private static void CollectCoins()
        {
            Host.Run(2f);
        }

        [Fact]
        public void MinePickBreaksOreStagesIntoCoinsAndBuysABetterPick()
        {
            EnterMine();
            Ore ore = MineScene.Ore;
            Pick pick = MineScene.Pick;
            int coins = Coins;
            // A fresh ore starts at hardness 100 in condition 0, and the next pick costs 5 coins.
            Assert.Equal(100, (int) ore.Hardness);
            Assert.True(ore.Conditions[0].activeSelf);
            Assert.Equal("5@", pick.PickUIPrice.text);

            // The wooden pick takes 10 per hit, so 3 hits leave 70. The value is shown zero-padded
            // as "070", the ore moves to condition 1 and pays 1 coin.
            Hit(3);
            Assert.Equal(70, (int) ore.Hardness);
            Assert.Equal("070", ore.CurrentValueText.text);
            Assert.Equal(1, ore.CurrentConditionIndex);
            Assert.True(ore.Conditions[1].activeSelf && !ore.Conditions[0].activeSelf);
            CollectCoins();
            Assert.Equal(coins + 1, Coins);

            // Seven more hits take the ore from 70 to 0, after which it resets to 100 at condition
            // 0. The whole ore has paid 5 coins, counted as 1+1+1+2.
            Hit(7);
            Assert.Equal(100, (int) ore.Hardness);
            Assert.Equal(0, ore.CurrentConditionIndex);
            CollectCoins();
            Assert.Equal(coins + 1 + 1 + 1 + 2, Coins);

            // Buying the iron pick spends exactly those 5 coins, shows the next price of 20, and
            // makes each hit take 20 (100 to 80).
            Host.Click(pick.PickUIUpgradeButton);
            Assert.Equal(coins, Coins);
            Assert.Equal("IronPick", pick.CurrentPickType.Name);
            Assert.True(pick.CurrentPickType.gameObject.activeSelf && !pick.PickTypes[0].gameObject.activeSelf);
            Assert.Equal("20@", pick.PickUIPrice.text);
            Hit();
            Assert.Equal(80, (int) ore.Hardness);
        }

        [Fact]
        public void OreStageAndPickAreRestoredFromTheSaveWithoutPayingAStageTwice()
        {
            EnterMine();
            // Fifteen hits make one full ore plus five more hits of 10, leaving 50 at condition 2.
            Hit(15);
            Assert.Equal(50, (int) MineScene.Ore.Hardness);
            Assert.Equal(2, MineScene.Ore.CurrentConditionIndex);
            CollectCoins();
            Host.Click(MineScene.Pick.PickUIUpgradeButton);
            int coins = Coins;

            Host.Click(MineScene.BackButton);
            Assert.True(Host.RunUntilScene(HomeScene.Name));
            Restart();
            EnterMine();
            Ore ore = MineScene.Ore;
            // After the return home and a reload, the hardness, its text, the condition, the iron
            // pick and the coin balance are all restored.
            Assert.Equal(50, (int) ore.Hardness);
            Assert.Equal("050", ore.CurrentValueText.text);
            Assert.Equal(2, ore.CurrentConditionIndex);
            Assert.True(ore.Conditions[2].activeSelf && !ore.Conditions[0].activeSelf);
            Assert.Equal("IronPick", MineScene.Pick.CurrentPickType.Name);
            Assert.Equal(coins, Coins);

            // An iron hit from 50 to 30 pays nothing, so the restored stage is not paid a second
            // time.
            Hit();
            Assert.Equal(30, (int) ore.Hardness);
            CollectCoins();
            Assert.Equal(coins, Coins);
        }

        [Fact]
        public void PickUpgradeWaitsForCoinsAndEndsAtTheLastPick()
        {
            EnterMine();
            Pick pick = MineScene.Pick;
            Assert.Equal(0, Coins);
            // With 0 coins the upgrade button is disabled and the price is drawn in the switcher's
            // colour; a click leaves the wooden pick in place.
            Assert.False(pick.PickUIUpgradeButton.interactable);
            Assert.Equal(pick.PickUIPriceFontSwitcher.SwitchedColor, pick.PickUIPrice.color);
            Host.Click(pick.PickUIUpgradeButton);
            Assert.Equal("WoodenPick", pick.CurrentPickType.Name);

            // One full ore pays 5 coins, which is enough for the iron pick.
            Hit(10);
            CollectCoins();
            Assert.True(pick.PickUIUpgradeButton.interactable);
            Assert.NotEqual(pick.PickUIPriceFontSwitcher.SwitchedColor, pick.PickUIPrice.color);
            Host.Click(pick.PickUIUpgradeButton);
            Assert.Equal("IronPick", pick.CurrentPickType.Name);
            Assert.False(pick.PickUIUpgradeButton.interactable);

            Hit(10);
            CollectCoins();
            // Ten iron hits bring the balance to 20.
            Assert.Equal(20, Coins);
            Host.Click(pick.PickUIUpgradeButton);
            Assert.Equal("GoldenPick", pick.CurrentPickType.Name);
            Assert.Equal(0, Coins);
            // Buying the golden pick spends all 20 coins and hides the pick shop, since no further
            // pick is offered.
            Assert.False(pick.PickUI.activeSelf);
            Assert.False(pick.PickUIUpgradeButton.interactable);
        }
    }
}
