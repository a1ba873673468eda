/*
 * Adds a score, coin rewards and saved high scores to the game controller. Each score change
 * updates the score text and, when the number of completed score ranges changes, awards coins with
 * an optional bonus. Start finds the minigame's title from the active scene and gets or creates
 * its saved record. On defeat it updates the high score, plays a sound, saves the coins and shows
 * the game-over UI. OnDisable also saves coins, but a flag makes the coins save only once.
 */
using System.Linq;
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Properties;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Coins;
using Assets.Scripts.Managers;
using Assets.Scripts.Save.Data;
using Assets.Scripts.Save.DataLoaders;
using Assets.Scripts.UI.Minigames;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Games
{
    public abstract class MinigameController : GameController
    {
        public Property Score;

        public int CoinPerScoreRange = 1;
        public int ScoreRange = 1;

        public bool ShowContinueGameWindow;
        public int MinScoreToShowContinueGameWindow;

        public bool ApplyAddition;
        public int AdditionScoreRange = 10;
        public int AdditionAmount = 1;

        public int EarnedCoins
        {
            get; private set;
        }

        public SoundSource VictorySoundSource;
        public SoundBundle VictorySoundBundle;

        public override void Awake()
        {
            base.Awake();

            // Subscribing in Awake means every later score change, including any made in Start,
            // runs OnScoreValueChanged.
            Score.OnValueChangedEvent.AddListener(OnScoreValueChanged);
        }

        private int prevCompletedRangeCount;

        protected virtual void OnScoreValueChanged(Property score)
        {
            MinigamesScoreUI scoreUI = MinigamesScoreUI.Instance;

            // Integer division gives the number of completed ranges: with ScoreRange 5, scores 0–4
            // give 0 and 5–9 give 1. Coins are awarded whenever this count changes, up or down.
            int completedRangeCount = Score.CurrentValue / ScoreRange;

            if (completedRangeCount != prevCompletedRangeCount)
            {
                prevCompletedRangeCount = completedRangeCount;

                int coinIncrement = CoinPerScoreRange;

                if (ApplyAddition)
                {
                    // The bonus is AdditionAmount times (score − 1) divided by AdditionScoreRange.
                    // With a range of 10, an amount of 1 and a score of 25, that is 24 / 10 = 2,
                    // so the increment is CoinPerScoreRange + 2. Negative results are clamped to
                    // 0.
                    int completedAdditionRangeCount = (Score.CurrentValue - 1) / AdditionScoreRange;
                    if (completedAdditionRangeCount < 0)
                        completedAdditionRangeCount = 0;

                    int additionalCoins = AdditionAmount * completedAdditionRangeCount;
                    coinIncrement += additionalCoins;
                }

                EarnedCoins += coinIncrement;
                // The coin text changes only when coins are awarded; the score text below changes
                // on every call.
                scoreUI.CoinText.text = EarnedCoins.ToString();
            }

            scoreUI.ScoreText.text = score.CurrentValue.ToString();
        }

        public override void Start()
        {
            base.Start();

            Score.Init();

            // The active scene's name must match a descriptor's SceneName; otherwise
            // FirstOrDefault returns null and reading Title throws.
            string title = (from d in global::Games.MinigamesManager.Instance.Descriptors
                where d.SceneName == SceneManager.GetActiveScene().name
                select d).FirstOrDefault().Title;

            StableData stableData = DataSaveManager.Instance.GetData<StableData>();
            MinigamesData data = stableData.MinigamesData;
            // Saved data created before MinigamesData existed may hold null, so a container is
            // created and stored back on the stable data.
            if (data == null)
            {
                stableData.MinigamesData = new MinigamesData();
                data = stableData.MinigamesData;
            }

            // Records are keyed by title, and a new one is added to the dictionary, so its high
            // score is kept in the saved data.
            if (data.MinigamesDict.ContainsKey(title))
            {
                minigameData = data.MinigamesDict[title];
            }
            else
            {
                minigameData = new MinigamesData.MinigameData();
                data.MinigamesDict.Add(title, minigameData);
            }
        }

        protected virtual void OnDisable()
        {
            SaveEarnedCoins();
        }

        private bool coinsWereSaved = false;

        protected virtual void SaveEarnedCoins()
        {
            // Defeat saves the coins first; the flag stops OnDisable from adding the same coins
            // again when the object is disabled or destroyed.
            if (coinsWereSaved)
            {
                //To prevent adding on destroy
                return;
            }

            // The earned coins are added to the global coin value, and then the stable data is
            // saved.
            MasterOfCoin.Instance.CoinValue.AddValue(EarnedCoins);
            DataSaveManager.Instance.GetDataLoader<StableDataLoader>().Save();

            coinsWereSaved = true;
        }

        private MinigamesData.MinigameData minigameData;

        protected override void OnDefeatHappened()
        {
            base.OnDefeatHappened();

            var coinUI = MinigameCoinUI.Instance;
            coinUI.Lerper.Increase();

            var gameOverUI = MinigameGameOverUI.Instance;

            RubyDisplay.Instance.transform.parent.parent.gameObject.SetActive(true);

            // The comparison is strict, so equalling the high score does not count as beating it.
            bool beat = ((int)Score > minigameData.HighScore);
            
            if (beat)
            {
                minigameData.HighScore = (int)Score;
                // The bundle needs at least two clips: index 1 plays for a new high score and
                // index 0 otherwise.
                VictorySoundSource.SoundClip = VictorySoundBundle.Clips[1];
                VictorySoundSource.PlaySound();
            }
            else
            {
                VictorySoundSource.SoundClip = VictorySoundBundle.Clips[0];
                VictorySoundSource.PlaySound();
            }

            // Saved after the high score is set, since the flag skips the later save.
            SaveEarnedCoins();

            gameOverUI.SetScore(Score.CurrentValue, minigameData.HighScore, beat);
            gameOverUI.SetEarnedCoins(EarnedCoins);

            gameOverUI.WindowLerper.Increase();

            // The score display and the pauser are hidden once the game-over window opens.
            MinigamesScoreUI.Instance.gameObject.SetActive(false);

            GamePauser.Instance.gameObject.SetActive(false);
        }
    }
}
