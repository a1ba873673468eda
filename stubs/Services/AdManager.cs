// Stand-in for the ad SDK: a banner that only records whether it is shown, and a rewarded video that is
// loaded at Start and, when shown, is reported watched and closed to the listeners' callback methods
// (found by name on the live MonoBehaviours, as the SDK calls them). It never reports a purchase.
using System.Reflection;
using UnityEngine;

namespace Assets.Scripts.Ads
{
    public class AdManager : MonoBehaviour
    {
        public static AdManager Instance;

        public bool BannerShown { get; private set; }

        public bool RewardedVideoLoaded { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            RewardedVideoLoaded = true;
            Report("onRewardedVideoLoaded", true);
        }

        public void ShowBanner()
        {
            BannerShown = true;
        }

        public void HideBanner()
        {
            BannerShown = false;
        }

        public void ShowRewardedVideo()
        {
            Report("onRewardedVideoShown");
            Report("onRewardedVideoClosed", true);
        }

        private static void Report(string methodName, params object[] arguments)
        {
            foreach (MonoBehaviour listener in FindObjectsOfType<MonoBehaviour>())
            {
                MethodInfo method = listener.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null)
                {
                    method.Invoke(listener, arguments);
                }
            }
        }
    }
}
