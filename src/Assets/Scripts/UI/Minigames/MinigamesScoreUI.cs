/*
 * Holds the minigame score and coin texts behind a static Instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Minigames
{
	public class MinigamesScoreUI : MonoBehaviour
	{
		public static MinigamesScoreUI Instance;

		public Text ScoreText;
		public Text CoinText;

		public void Awake()
		{
			Instance = this;
		}
	}
}
