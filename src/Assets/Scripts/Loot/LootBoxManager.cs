using System;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.DailyGift;
using Assets.Scripts.Loot.LootBoxes;
using Assets.Scripts.Save.Data;
using SimpleAndroidNotifications;
using SmartLocalization;
using UnityEngine;

namespace Assets.Scripts.Loot
{
    /// <summary>
    /// Persistent timer of the loot box: a box can be opened LootBoxWaitTime seconds after the last
    /// one was received, less the bought ExtraLootBoxTime. The clock is the network time read at
    /// init plus the unscaled frame time since, so no network request is made while the box is
    /// polled and the device clock does not count.
    /// </summary>
    public class LootBoxManager : MonoBehaviour
    {
        public static LootBoxManager Instance { get; private set; }

        private const float LootBoxWaitTime = 86400f;

        private bool initialized;
        private DateTime initDateTime;
        private float timeSinceInit;

        private StableData StableData
        {
            get { return DataSaveManager.Instance.GetData<StableData>(); }
        }

        /// <summary>
        /// Seconds bought off the current wait; cleared when a box is opened.
        /// </summary>
        public float ExtraLootBoxTime
        {
            get { return StableData.ExtraLootBoxTime; }
            set { StableData.ExtraLootBoxTime = value; }
        }

        private void Awake()
        {
            // The first instance wins, and later copies destroy their own object.
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
                TryToInit();
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }
        }

        private void Update()
        {
            timeSinceInit += Time.unscaledDeltaTime;
        }

        /// <summary>
        /// Reads the network time when the network is reachable; otherwise, or when the read fails,
        /// the clock stays as it was.
        /// </summary>
        public void TryToInit()
        {
            if (!NetworkDateTime.NetworkReachable)
            {
                return;
            }
            try
            {
                initDateTime = NetworkDateTime.GetNistDateTime();
                timeSinceInit = 0f;
                initialized = true;
            }
            catch (Exception)
            {
                Debug.Log("Loot box time was not received");
            }
        }

        /// <summary>
        /// Null until the network time has been read once. A manager started offline reads it on
        /// first use after the network is back.
        /// </summary>
        private DateTime? CurrentDateTime
        {
            get
            {
                if (!initialized)
                {
                    TryToInit();
                }
                return initialized ? initDateTime.AddSeconds(timeSinceInit) : (DateTime?)null;
            }
        }

        /// <summary>
        /// Zero or less once the box can be opened; the first box needs no wait. The received time
        /// is stored as a DateTime string, like the daily reward day.
        /// </summary>
        private float RemainingTime(DateTime now)
        {
            if (StableData.LootBoxReceivedDateTime == null)
            {
                return 0f;
            }
            DateTime receivedDateTime = DateTime.Parse(StableData.LootBoxReceivedDateTime);
            return LootBoxWaitTime - ExtraLootBoxTime - (float)(now - receivedDateTime).TotalSeconds;
        }

        /// <summary>
        /// Uses the clock read at init, so it is false until the network time has been read once.
        /// </summary>
        public bool LootBoxCanBeOpenedNoNetwork
        {
            get
            {
                DateTime? now = CurrentDateTime;
                return now.HasValue && RemainingTime(now.Value) <= 0f;
            }
        }

        /// <summary>
        /// Whole hours, minutes and seconds left, rounded up, e.g. 3599.2 s gives "01:00:00".
        /// Without a network time the full wait is shown.
        /// </summary>
        public string LootBoxRemainingTimeHHMMSS
        {
            get
            {
                DateTime? now = CurrentDateTime;
                float remainingTime = now.HasValue ? Math.Max(RemainingTime(now.Value), 0f) : LootBoxWaitTime;
                TimeSpan remaining = TimeSpan.FromSeconds(Mathf.Ceil(remainingTime));
                return string.Format("{0:00}:{1:00}:{2:00}", (int)remaining.TotalHours, remaining.Minutes, remaining.Seconds);
            }
        }

        /// <summary>
        /// Rolls the box and starts the next wait from now. The caller grants the loot.
        /// </summary>
        public Loot OpenLootBox(LootBox lootBox)
        {
            Loot loot = lootBox.Open();
            StableData.LootBoxReceivedDateTime = CurrentDateTime.Value.ToString();
            ExtraLootBoxTime = 0f;
            SetUpNotification();
            return loot;
        }

        /// <summary>
        /// Schedules the "box is ready" reminder for the end of the current wait; nothing is
        /// scheduled when the box is already ready.
        /// </summary>
        public void SetUpNotification()
        {
            float remainingTime = RemainingTime(CurrentDateTime.Value);
            if (remainingTime > 0f)
            {
                StableData.LootBoxNotificationID = NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(remainingTime),
                    LanguageManager.Instance.GetTextValue("LootBox.NotificationTitle"),
                    LanguageManager.Instance.GetTextValue("LootBox.Notification"),
                    new Color(1, 113f / 255f, 181f / 255f), NotificationIcon.Message);
            }
        }
    }
}
