/*
 * Shows the daily reward panel when a reward is due and grants it on a button press. Start runs
 * only when the device reports a network. It fetches the current time from NIST and counts whole
 * days since the stored DailyRewardDay. From that count and the last claimed index, it decides
 * whether to show the panel, which day is due and how to mark today, tomorrow and the reached and
 * unreached days. Claiming adds the coins, records the index, restarts the day count when day one
 * is claimed and schedules an Android notification 24 hours ahead for the next reward. It then
 * hides the panel through the Lerper.
 */
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Coins;
using Assets.Scripts.Managers;
using Assets.Scripts.Save.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.DailyGift
{
    public class DailyBonusController : MonoBehaviour
    {
        private StableData stableData;
        public Lerper Lerper;
        public Button GetRewardButton;
        /// <summary>
        /// The DaysPassed getter fills this field, and claiming day one stores it as the cycle's
        /// start, so Start must run before the button is clicked.
        /// </summary>
        System.DateTime dateTime;

        /// <summary>
        /// This holds the id returned when the reminder notification is scheduled, kept in the
        /// saved StableData.
        /// </summary>
        public int NotificationID
        {
            get { return stableData.DailyRewardNotificationID; }
            set { stableData.DailyRewardNotificationID = value; }
        }

        public DailyBonusItem[] Items;
        public Text TodayBonusText;
        int currentItemIndex;
        int daysPassed;

        public void Awake()
        {
            GetRewardButton.onClick.AddListener(OnGetRewardButtonClick);
        }

        void OnGetRewardButtonClick()
        {
            MasterOfCoin.Instance.CoinValue.AddValue(Items[currentItemIndex].RewardValue);
            // Only claiming the first day resets DailyRewardDay. DaysPassed therefore counts from
            // the start of the cycle, and that count equals the index of the day that is due.
            if (currentItemIndex == 0)
            {
                stableData.DailyRewardDay = dateTime.ToString();
            }
            stableData.LastDailyRewardIndex = currentItemIndex; 
            int indexToShow = currentItemIndex + 1;
            // The next index wraps around: with 7 items, claiming index 6 announces item 0 in the
            // notification.
            if (indexToShow > Items.Length - 1)
            {
                indexToShow = 0;
            }
            // The notification fires 86400 seconds after the claim, and its text names the next
            // item's reward value.
            NotificationID = SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(System.TimeSpan.FromSeconds(86400), SmartLocalization.LanguageManager.Instance.GetTextValue("DailyGift.NotificationTitle"), string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("DailyGift.Notification"), Items[indexToShow].RewardValue), new Color(1, 113f / 255f, 181f / 255f), SimpleAndroidNotifications.NotificationIcon.Message); 
            Lerper.Decrease();
        }

        public void Start()
        {
            stableData = DataSaveManager.Instance.GetData<StableData>();
            int lastIndex = stableData.LastDailyRewardIndex;

            if (InternetReachable)
            {
                daysPassed = DaysPassed;
                // && binds tighter than ||. The panel shows on the very first run, or when at
                // least one day has passed and the day due has not yet been claimed.
                if (stableData.DailyRewardDay == null || daysPassed >= 1 && daysPassed != stableData.LastDailyRewardIndex)
                {
                    Lerper.Increase();
                    for (int i = 0; i < Items.Length; i++)
                    {
                        Items[i].DayTitle.text = SmartLocalization.LanguageManager.Instance.GetTextValue("DailyGift.Day") + " " + (i + 1);
                    }

                    // Example: the cycle started on day 0. On day 1 with lastIndex 0, the
                    // difference is 1, so index 1 is due. If the player returns on day 3 with
                    // lastIndex 1, the difference is 2, so the cycle restarts at index 0.
                    bool shouldStartFromTheBeginning =
                        stableData.DailyRewardDay == null//first time show
                        || daysPassed - lastIndex > 1//skipped one days
                        || lastIndex == Items.Length - 1;//we're in the end of list
                    if (shouldStartFromTheBeginning)
                    {
                        currentItemIndex = 0;
                    }
                    else
                    {
                        // Outside a restart, the number of days since the cycle began is the index
                        // of the day due.
                        currentItemIndex = daysPassed;
                    }

                    Items[currentItemIndex].TodayText.gameObject.SetActive(true);
                    // Tomorrow's marker wraps to the first item after the last one.
                    int tomorrowIndex = currentItemIndex >= Items.Length - 1 ? 0 : currentItemIndex + 1;
                    Items[tomorrowIndex].TomorrowText.gameObject.SetActive(true);
                    //mark as reached
                    for (int i = 0; i <= currentItemIndex; i++)
                    {
                        Items[i].Checked.gameObject.SetActive(true);
                    }
                    //mark as unreached
                    for (int i = currentItemIndex + 1; i < Items.Length; i++)
                    {
                        Items[i].Unchecked.gameObject.SetActive(true);
                    }
                    TodayBonusText.text = Items[currentItemIndex].RewardValue + "@";
                }
            }
            else
            {
                Debug.Log("No connection bro");
            }
        }

        int DaysPassed
        {
            get
            {
                try
                {
                    // Any failure to fetch the time or parse the stored day returns -1, and with a
                    // stored day that fails the check for at least one day, so nothing is shown.
                    dateTime = NetworkDateTime.GetNistDateTime();
                    if (stableData.DailyRewardDay == null)
                    {
                        return -1;
                    }
                    System.DateTime oldDateTime = System.DateTime.Parse(stableData.DailyRewardDay);
                    // TimeSpan.Days truncates, so 1 day and 23 hours counts as 1.
                    return (dateTime - oldDateTime).Days;
                }
                catch (System.Exception)
                {
                    return -1;
                }
            }
        }

        bool InternetReachable
        {
            // Either LAN or carrier reachability counts. This only reflects the device's network
            // state and does not mean the time fetch will succeed.
            get { return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork; }
        }
    }
}
