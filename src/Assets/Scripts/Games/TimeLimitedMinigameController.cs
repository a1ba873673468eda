/*
 * Base for minigames that are lost when their timer runs out: the timer starts when the game
 * begins, advances by the frame time every frame, and shows in the shared timer UI when one
 * exists, and that UI is hidden on defeat.
 */
using Assets.Plugins.RichUnity.Timers;
using Assets.Scripts.UI.Minigames;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Games
{
    /// <summary>
    /// Minigame with timeout.
    /// </summary>
    public abstract class TimeLimitedMinigameController : MinigameController
    {
        public LimitedTimer GameTimer;

        /// <summary>
        /// Defeat is reported as soon as the timer is no longer on.
        /// </summary>
        public override bool DefeatHappened { get { return !GameTimer.TimerOn; } }

        public override void OnGameBegan()
        {
            base.OnGameBegan();

            GameTimer.Start();
        }

        protected override void Update()
        {
            base.Update();

            // Update game timer.
            GameTimer.Update(Time.deltaTime);

            // Update minigame timer UI.
            if (TimerMinigameUI.Instance != null)
            {
                TimerMinigameUI.Instance.UpdateTime(GameTimer);
            }
        }

        protected override void OnDefeatHappened()
        {
			base.OnDefeatHappened();
			
			// Hide minigame timer UI.
            if (TimerMinigameUI.Instance != null)
            {
                TimerMinigameUI.Instance.gameObject.SetActive(false);
            }
		}
	}
}
