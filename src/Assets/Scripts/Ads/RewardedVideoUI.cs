/*
 * Shows the watch-video button only while a rewarded video is loaded. Pressing the Yes button
 * queues a request, which LateUpdate turns into a show call after three end-of-frame waits. On
 * close, one ruby is granted if the video was finished, and the game resumes.
 */
using System.Collections;
using Assets.Scripts.Coins;
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Ads
{
    public class RewardedVideoUI : MonoBehaviour
    {

        /// <summary>
        /// When no request is pending, this button is toggled every LateUpdate to match whether a
        /// rewarded video is loaded.
        /// </summary>
        public Button ShowVideoButton;

        private bool adShouldBeShown = false;

        public Button YesButton;

        public void Awake()
        {
        }

        private void OnCooldownTimerEnded()
        {
        }


        private void OnShowVideoButtonClick()
        {
            adShouldBeShown = true;
        }


        public void OnEnable()
        {
            // Removing runtime listeners before adding keeps repeated OnEnable calls from
            // registering the click handler more than once.
            YesButton.onClick.RemoveAllListeners();
            YesButton.onClick.AddListener(OnShowVideoButtonClick);
        }

        public void LateUpdate()
        {
            // While a request is pending, button visibility is left as it is, and the request
            // waits until the video loads.
            if (adShouldBeShown)
            {
                if (AdManager.Instance.RewardedVideoLoaded)
                {
                    adShouldBeShown = false;
                    // The flag is reset first so the coroutine starts once per click.
                    StartCoroutine(ShowVideo());
                }
            }
            else
            {
                if (AdManager.Instance.RewardedVideoLoaded)
                {
                    ShowVideoButton.gameObject.SetActive(true);
                }
                else
                {
                    ShowVideoButton.gameObject.SetActive(false);
                }
            }
        }


        private IEnumerator ShowVideo()
        {
            // Three end-of-frame yields place the show call two frames after the frame in which
            // the request is taken.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            AdManager.Instance.ShowRewardedVideo();
        }


        public void onRewardedVideoLoaded(bool loaded)
        {
        }

        public void onRewardedVideoFailedToLoad()
        {
        }

        public void onRewardedVideoShown()
        {
        }


        public void onRewardedVideoFinished(double amount, string name)
        {
        }

        public void onRewardedVideoClosed(bool finished)
        {
            if (finished)
            {
                // One ruby is granted per fully watched video; closing early gives nothing but
                // still resumes the game.
                MasterOfCoin.Instance.RubyValue.AddValue(1);
            }
            GamePauser.Instance.Resume();
        }
    }
}
