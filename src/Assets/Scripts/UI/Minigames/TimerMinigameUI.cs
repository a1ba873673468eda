/*
 * Minigame countdown display. UpdateTime rewrites the text only when it changes. In the last 20%
 * of the limit, and once at 00:00, each change flips the text between red and white and plays an
 * alternating tick or tock clip.
 */
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Timers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Minigames
{
	public class TimerMinigameUI : MonoBehaviour
	{
		public static TimerMinigameUI Instance { get; private set; }
		
		public Text TimerText;
		public AudioClip TickClip;
		public AudioClip TockClip;
		public SoundSource SoundSource;

		public void Awake()
		{
			Instance = this;
		}

		private void SwitchColorOnLowTime()
		{
			// Red has a green channel of 0 and white has 1, so a green value below 1 marks the
			// text as red.
			bool isRed = TimerText.color.g < 1f;
			if (isRed)
			{
				TimerText.color = Color.white;
				SoundSource.SoundClip = TockClip;
			}
			else
			{
				TimerText.color = Color.red;
				SoundSource.SoundClip = TickClip;
			}
			SoundSource.PlaySound(1f, 0.9f, false);
		}
		
		public void UpdateTime(LimitedTimer gameTimer)
		{
			string shownText = TimerText.text;
			// Past the limit, "00:00" is set and flashed once; after that the text no longer
			// changes.
			if (gameTimer.Time > gameTimer.TimeLimit)
			{
				string zeroTimeText = "00:00";

				if (zeroTimeText != shownText)
				{
					TimerText.text = zeroTimeText;
					SwitchColorOnLowTime();
				}
			}
			else
			{
				string remainingTimeText = gameTimer.RemainingTimeMMSS;
				if (remainingTimeText != shownText)
				{
					TimerText.text = remainingTimeText;

					// With a TimeLimit of 60, flashing starts at 12 or less remaining. Above that,
					// the colour is forced back to white.
					if (gameTimer.RemainingTime <= gameTimer.TimeLimit * 0.2f)
					{
						SwitchColorOnLowTime();
					}
					else
					{
						TimerText.color = Color.white;
					}
				}
			}
		}
	}
}
