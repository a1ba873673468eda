/*
 * Keeps one static instance of itself and counts scene loads up to a cap of four. Most
 * interstitial callbacks do nothing, and closing an interstitial resumes the game through
 * GamePauser.
 */
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Assets.Plugins.RichUnity.Utils;

namespace Assets.Scripts.Ads
{
    public class AdLocationChangeShower : ObjectSceneLimiter
    {
        public static AdLocationChangeShower Instance;


        int TimesLimit = 4;
        int CurrentAdTimes;

        bool showAd = false;

        public override void Awake()
        {
            // The first instance claims the static slot and runs the base setup. Any later copy
            // destroys its own GameObject, so only one instance stays registered.
            if (Instance == null)
            {
                Instance = this;
                base.Awake();
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }
        }

        public override void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            base.OnSceneLoaded(scene, mode);
            // The count stops at TimesLimit. With a limit of 4, the fifth and later loads leave
            // CurrentAdTimes at 4.
            if(CurrentAdTimes >= TimesLimit)
            {
            }
            else
            {
                CurrentAdTimes += 1;
            }
        }

        public void Update()
        {
        }


        public void onInterstitialLoaded()
        {
        }

        public void onInterstitialFailedToLoad()
        {
        }

        public void onInterstitialShown()
        {
        }

        public void onInterstitialClosed()
        {
            // Play resumes once the interstitial is dismissed.
            GamePauser.Instance.Resume();
        }

        public void onInterstitialClicked()
        {
        }
    }
}
