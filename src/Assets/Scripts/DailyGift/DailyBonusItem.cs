/*
 * One day's slot in the daily bonus panel. In desktop mode, Awake doubles the reward before
 * writing the label, so the label and any later reads of RewardValue see the doubled amount.
 */
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.DailyGift
{
    public class DailyBonusItem : MonoBehaviour
    {
        public Text DayTitle;
        public int RewardValue;
        public Text RewardText;
        public Text TodayText;
        public Text TomorrowText;
        public Image Checked;
        public Image Unchecked;

        public void Awake()
        {
            if (DesktopManager.Instance.DesktopModeOn)
            {
                RewardValue = (int)(RewardValue * 2f);
            }
            RewardText.text = RewardValue + "@";
        }
    }
}
