/*
 * Saved counters, flags and strings for coins, rubies, daily rewards, loot boxes, notifications,
 * the tutorial and ad consent, along with minigame scores. The constructor creates only
 * MinigamesData, so the string fields start null.
 */
using System;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Save.Data;

namespace Assets.Scripts.Save.Data {
    [Serializable]
    public class StableData : IData {
        public int CurrentCoinNumber;
        public bool AdDisabled;
        public string DailyRewardDay;
        public int LastDailyRewardIndex;
        public bool RateUsDisabled;
        public bool TutorialShowed;
        public float SnowDayTime;
        public string LootBoxReceivedDateTime;
        public float ExtraLootBoxTime;
        public int LootBoxNotificationID;
        public int DailyRewardNotificationID;
        public int CurrentRubyNumber;
        public MinigamesData MinigamesData;
        public bool FirstLaunchOccured;
        public bool adConsentWasAnswered;
        public bool adConsentAllowed;

        public StableData() {
            MinigamesData = new MinigamesData();
        }
    }
}
