/*
 * Runs a breakable ore block that pick hits wear down through stages, paying coins at each stage
 * break and again when it breaks fully. Hardness is a Property whose change listener,
 * HardnessChanged, may advance to the next entry of Conditions. Its zero-out listener pays out and
 * restores the ore. The remaining hardness is written to MineWorkData on each change, and Start
 * reads it back to resume at the matching stage.
 */
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.ParticleSystems;
using Assets.Plugins.RichUnity.Properties;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Coins;
using Assets.Scripts.Managers;
using Assets.Scripts.Save.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.MineWork
{
    public class Ore : MonoBehaviour
    {
        /// <summary>
        /// Stage objects ordered by falling hardness; only the one at CurrentConditionIndex is
        /// active.
        /// </summary>
        public GameObject[] Conditions;
        public int CurrentConditionIndex;

        public Property Hardness;
        public CoinSource CoinSource;

        private Lerper lerper;

        public BurstPS StoneDestroyPS;
        public BurstPS StoneHitPS;

        public SoundSource DestroyStoneSoundSource;

        public Slider Slider;
        public Text CurrentValueText;
        public Text MaxValueText;

        private MineWorkData mineWorkData;

        public void Start()
        {
            lerper = GetComponent<Lerper>();

            Hardness.OnValueChangedEvent.AddListener(HardnessChanged);
            Hardness.OnZeroOutEvent.AddListener(OnHardnessZeroOut);

            mineWorkData = DataSaveManager.Instance.GetData<PPNGameData>().MineWorkData;

            // A saved zero is treated as nothing saved, keeping the StartValue and index already
            // set.
            if (mineWorkData.CurrentOreHardness != 0)
            {
                Hardness.StartValue = mineWorkData.CurrentOreHardness;

                // This maps remaining hardness to the stage it had when reached: n - ceil(h * n / max).
                // For example, with 4 conditions, max 100 and saved 60: 4 - 3 = 1; saved 50: 4 - 2 = 2.
                CurrentConditionIndex = Conditions.Length
                    - (Hardness.StartValue * Conditions.Length + Hardness.MaxValue - 1) / Hardness.MaxValue;

                // This guards the index when the saved hardness is above the maximum.
                if (CurrentConditionIndex < 0)
                    CurrentConditionIndex = 0;

                Debug.Log(Hardness.StartValue);
                Debug.Log(CurrentConditionIndex);
            }

            // The slider maximum is set before UpdateUIBar so the bar fills against the right
            // range.
            CurrentCondition.SetActive(true);

            Hardness.Init();
                           
            MaxValueText.text = Hardness.MaxValue.ToString();
            Slider.maxValue = Hardness.MaxValue;

            UpdateUIBar();
        }

        public void HardnessChanged(Property property)
        {  
            StoneHitPS.Burst();
            
            // A stage ends when hardness falls to (n - i - 1) * max / n: with 4 stages and max
            // 100, stage 0 ends at 75 or below and stage 1 at 50. Only one stage advances per
            // change, and zero is left to OnHardnessZeroOut, which also keeps the last stage,
            // whose bound is 0, from indexing past the array.
            if (Hardness.CurrentValue <= ((Conditions.Length - CurrentConditionIndex - 1) * Hardness.MaxValue) / Conditions.Length
                && Hardness.CurrentValue != 0)
            {
                ActivateCondition(CurrentConditionIndex + 1);
                OnStoneDestroy();              
            }

            // Saved on every change so a reload resumes at this hardness.
            mineWorkData.CurrentOreHardness = Hardness.CurrentValue;

            UpdateUIBar();
        }

        private void UpdateUIBar()
        {
            Slider.value = (int)Hardness;
            // Pads to three digits, so 42 shows as 042; values above 999 keep all their digits.
            CurrentValueText.text = string.Format("{0,3:D3}", Hardness.CurrentValue); // "001"
        }

        private void OnStoneDestroy()
        {
            CoinSource.Spawn();

            DestroyStoneSoundSource.PlaySound();

            StoneDestroyPS.Burst();
        }

        private void OnHardnessZeroOut()
        {          
            int goldValue = CoinSource.Value;

            // Off desktop mode the final break pays double: CoinSource.Value is doubled for this
            // one spawn and then restored, since Pick sets it from the pick's gold before each
            // hit.
            CoinSource.Value = DesktopManager.Instance.DesktopModeOn == false ? goldValue * 2 : goldValue;
            OnStoneDestroy();
            CoinSource.Value = goldValue;

            // The ore refills and returns to its first stage, then the lerper is enabled and
            // restarted with Increase.
            Hardness.CurrentValue = Hardness.MaxValue;

            ActivateCondition(0);

            lerper.enabled = true;

            lerper.Start();
            lerper.Increase();
        }

        
        /// <summary>
        /// Not range-checked; callers keep the index within Conditions.
        /// </summary>
        private GameObject CurrentCondition => Conditions[CurrentConditionIndex];
        private void ActivateCondition(int index)
        {
            // The old stage is hidden before the index changes, so one stage stays visible.
            CurrentCondition.SetActive(false);

            CurrentConditionIndex = index;

            CurrentCondition.SetActive(true);
        }
    }
}
