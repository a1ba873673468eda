using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Coins;
using Assets.Scripts.Save.Data;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// Attached to FirstLaunch manager to perform actions at first run
    /// </summary>
    public class FirstLaunchManager : MonoBehaviour
    {
        public int StartRubyValue;

        // Use this for initialization
        public void Start()
        {
            // The flag is stored in saved data, so the starting rubies are given only once per
            // save, not on every launch.
            var data = DataSaveManager.Instance.GetData<StableData>();
            if (!data.FirstLaunchOccured)
            {
                MasterOfCoin.Instance.RubyValue.AddValue(StartRubyValue);
                // Set only after the rubies have been added, so the bonus cannot be marked as
                // given without being paid.
                data.FirstLaunchOccured = true;
            }
        }
    }
}
