/*
 * Game-over window for a minigame that shows the score, the high score with an optional "new"
 * marker, and the earned coins. It passes the coin amount on to DoubleCoinsButton.
 */
using Assets.Plugins.RichUnity.Lerps;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Minigames
{
	public class MinigameGameOverUI : MonoBehaviour
	{
		public static MinigameGameOverUI Instance { get; private set; }

		public Text ScoreAmountText;
		public Text HighScoreAmountText;
		public Text YouEarnedText;
		public Lerper WindowLerper;
		public GameObject HighScoreNewIcon;
		public DoubleCoinsButton DoubleCoinsButton;

		public void SetEarnedCoins(int coins)
		{
			// The localized "Minigames.YouEarned" text is followed by the amount and an "@"
			// character.
			YouEarnedText.text = LanguageManager.Instance.GetTextValue("Minigames.YouEarned") + " " + coins + "@";
			// Only the first call sets the button's amount, so the doubled value sent back from
			// DoubleCoinsButton changes the text alone.
			DoubleCoinsButton.EarnedCoins = coins;
		}

		public void SetScore(int score, int highScore, bool showHighScoreNewIcon)
		{
			ScoreAmountText.text = score.ToString();
			HighScoreAmountText.text = highScore.ToString();
			HighScoreNewIcon.gameObject.SetActive(showHighScoreNewIcon);
		}
		
		public void Awake()
		{
			Instance = this;
		}
	}
}
