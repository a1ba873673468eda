/*
 * Lets the player strike the ore by clicking the pick and buy pick upgrades. A click starts the
 * pick's swing on a TimeScaleLerper, sets the ore's coin value to the current pick's gold and
 * lowers the ore's hardness by the pick's damage. When the swing up ends, it plays back at
 * DecreaseTimeScale. The current upgrade index lives in MineWorkData, so it is saved with the
 * game. The upgrade panel shows the next PickType and enables buying it while coins cover its
 * price.
 */
using Assets.Plugins.RichUnity.UI;
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Save.Data;
using Assets.Scripts.Managers;
using Assets.Plugins.RichUnity.Properties;
using Assets.Scripts.Coins;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.MineWork
{
    public class Pick : MonoBehaviour
    {
        /// <summary>
        /// Upgrades in buying order; only the active one's game object is shown.
        /// </summary>
        public PickType[] PickTypes;

        public TimeScaleLerper Lerper;

        public Ore Ore;

        public float DecreaseTimeScale;

        public SoundSource PickHitSoundSource;

        public GameObject PickUI;
        public Image PickUIImage;
        public Text PickUIPrice;
        public TextFontSwitcher PickUIPriceFontSwitcher;
        public Button PickUIUpgradeButton;

        private MineWorkData mineWorkData;

        /// <summary>
        /// Reads and writes MineWorkData directly, so it works only after Start assigns
        /// mineWorkData.
        /// </summary>
        private int CurrentPickTypeIndex { 
            get 
            { 
                return mineWorkData.CurrentPickTypeIndex; 
            } 
            set
            {
                mineWorkData.CurrentPickTypeIndex = value;
            }
        }

        public void Start()
        {
            Lerper.IncreasingBeginEvent.AddListener(OnIncreasingBegin);
            Lerper.DecreasingBeginEvent.AddListener(OnDecreasingBegin);
            Lerper.IncreasingEndEvent.AddListener(OnIncreasingEnd);

            PickUIUpgradeButton.onClick.AddListener(UpdatePick);

            // Each change of the coin balance re-checks whether the next upgrade is affordable.
            MasterOfCoin.Instance.CoinValue.OnValueChangedEvent.AddListener(UpdateUIPriceFont);

            mineWorkData = DataSaveManager.Instance.GetData<PPNGameData>().MineWorkData;


            // This first check needs mineWorkData, so it comes after the assignment above.
            UpdateUIPriceFont(MasterOfCoin.Instance.CoinValue);

            CurrentPickType.gameObject.SetActive(true);
            UpdateUIImage();
        }

        public void OnDestroy()
        {
            // The coin Property belongs to the MasterOfCoin singleton, so the listener is removed
            // here; otherwise coin changes would keep calling into a destroyed Pick.
            MasterOfCoin.Instance.CoinValue.OnValueChangedEvent.RemoveListener(UpdateUIPriceFont);
        }

        private void UpdateUIPriceFont(Property property)
        {
            // The last-index check runs first so NextPickType is not read when no upgrade is left;
            // SetFont(false) with an enabled button marks an affordable upgrade.
            if (CurrentPickTypeIndex < (PickTypes.Length - 1) && property.CurrentValue >= NextPickType.Price)
            {
                PickUIPriceFontSwitcher.SetFont(false);
                PickUIUpgradeButton.interactable = true;
            }
            else
            {
                PickUIPriceFontSwitcher.SetFont(true);
                PickUIUpgradeButton.interactable = false;
            }

        }

        private void OnIncreasingEnd()
        {
            // The forward swing runs at time scale 1, set in OnMouseDown; the return runs at
            // DecreaseTimeScale.
            Lerper.TimeScale = DecreaseTimeScale;
            Lerper.Decrease();
        }

        private void UpdateUIImage()
        {
            // Shows the next pick's sprite and price with an @ suffix, or hides the panel once the
            // last pick is owned.
            if (CurrentPickTypeIndex < (PickTypes.Length - 1))
            {
                PickUIImage.sprite = NextPickType.GetComponent<SpriteRenderer>().sprite;
                PickUIPrice.text = NextPickType.Price + "@";
                PickUI.SetActive(true);

            }
            else
                PickUI.SetActive(false);
        }

        public void UpdatePick()
        {
            // TryToBuyForCoins decides whether the purchase happens; the pick changes only on
            // success.
            if (MasterOfCoin.Instance.TryToBuyForCoins(NextPickType))
            {
                ActivatePickType(CurrentPickTypeIndex + 1);
                UpdateUIImage();
            }
        }

        private PickType NextPickType => PickTypes[CurrentPickTypeIndex + 1];

        private void OnDecreasingBegin()
        {

        }

        private void OnIncreasingBegin()
        {

        }

        public PickType CurrentPickType => PickTypes[CurrentPickTypeIndex];

        private void ActivatePickType(int index)
        {
            CurrentPickType.gameObject.SetActive(false);
            CurrentPickTypeIndex = index;
            CurrentPickType.gameObject.SetActive(true);
        }

        public void OnMouseDown()
        {
            Lerper.TimeScale = 1f;
            Lerper.Increase();

            PickHitSoundSource.PlaySound();

            // The gold is set before the damage because AddValue fires HardnessChanged, which can
            // spawn coins at once.
            Ore.CoinSource.Value = PickTypes[CurrentPickTypeIndex].Gold;
            // In desktop mode a hit deals the damage minus half of it by integer division, so
            // damage 5 gives -5 + 2 = -3; otherwise the full -5.
            Ore.Hardness.AddValue(DesktopManager.Instance.DesktopModeOn == false ? 
                    -CurrentPickType.Damage : -CurrentPickType.Damage + CurrentPickType.Damage / 2);
        }
    }
}
