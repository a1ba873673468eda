/*
 * Waits for a pending request and a loaded rewarded video, then shows the video after three
 * end-of-frame waits. When the video closes, a fully watched video grants one ruby and the game
 * resumes. Start reads the save loader and clears the first-launch flag.
 */
using System.Collections;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Coins;
using Assets.Scripts.Managers;
using UnityEngine;
using Assets.Scripts.Save.DataLoaders;

namespace Assets.Scripts.Ads
{
    public class MainMenuEnterAdShower : MonoBehaviour
    {

        /// <summary>
        /// Because the field is static, all instances share it, and it stays false after the first
        /// Start in the process.
        /// </summary>
        private static bool firstLaunch = true;

        private bool adShouldBeShown = false;

        public void Start()
        {
            var loader = DataSaveManager.Instance.GetDataLoader<PPNGameDataLoader>();
            var sourceExists = loader.SourceExists;

            firstLaunch = false;

            
        }


        public void LateUpdate()
        {
            if (adShouldBeShown && AdManager.Instance.RewardedVideoLoaded)
            {
                // The flag is cleared before the coroutine starts, so one request produces one
                // show call rather than one per frame while the video stays loaded.
                adShouldBeShown = false;
                StartCoroutine(ShowVideo());
            }
        }


        private IEnumerator ShowVideo()
        {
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
            // Only a finished video grants the ruby. Resume runs either way.
            if (finished)
            {
                MasterOfCoin.Instance.RubyValue.AddValue(1);
            }
            GamePauser.Instance.Resume();
        }
    }
}
