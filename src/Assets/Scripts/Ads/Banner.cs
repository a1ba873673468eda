/*
 * Cycles a banner ad on a timer driven by unscaled time. After an initial 2-second wait it shows
 * the banner for 60 seconds, then hides it for 1 second, and repeats.
 */
using System.Collections;
using Assets.Plugins.RichUnity.Timers;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Ads
{
    public class Banner : MonoBehaviour
    {
        private UnityEventTimer Timer;

        private void Start()
        {
            Timer = new UnityEventTimer {TimeLimit = 2f};
            Timer.EndedEvent.AddListener(OnTimerEnded);
        }

        private void OnTimerEnded()
        {
            // The current limit marks the phase: below 10 means a short wait just ended, so the
            // banner is shown; otherwise the 60-second display ended, so it is hidden.
            if(Timer.TimeLimit < 10f)
            {
                AdManager.Instance.ShowBanner();
                StartCoroutine(ShowBanner());
                Timer.TimeLimit = 60f;
                Debug.Log("Banned was showed");
            }
            else
            {
                StartCoroutine(HideBanner());
                Timer.TimeLimit = 1f;
                Debug.Log("Banned was hidden");
            }
        }

        public void Update()
        {
            // Starts the timer whenever it is not running. Unscaled delta time keeps it counting
            // while Time.timeScale is zero.
            if (!Timer.TimerOn)
            {
                Timer.Start();
            }
            Timer.Update(Time.unscaledDeltaTime);
        }

        private IEnumerator ShowBanner()
        {
            // Defers the banner call to the end of the current frame.
            yield return new WaitForEndOfFrame();
            AdManager.Instance.ShowBanner();
        }


        private IEnumerator HideBanner()
        {
            yield return new WaitForEndOfFrame();
            AdManager.Instance.HideBanner();
        }
    }
}
