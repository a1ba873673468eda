/*
 * A singleton pool of coins that also owns the coin and ruby currencies as Properties. Awake keeps
 * the first instance and destroys later ones. Start seeds each Property from the saved StableData,
 * subscribes a change handler and only then calls Init. Purchases check the balance and subtract
 * the price through AddValue. That raises the change handler, which writes the new total back to
 * StableData, plays a spend sound when the value drops and refreshes the matching display if it
 * exists.
 */
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Properties;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Spawners;
using Assets.Scripts.Save.Data;
using UnityEngine;

namespace Assets.Scripts.Coins
{
    public class MasterOfCoin : ObjectPool
    {
        public static MasterOfCoin Instance;
        public Property CoinValue;
        public Property RubyValue;
        public SoundSource RubySoundSource;
        public SoundSource CoinReduceSoundSource;

        public override void Awake()
        {
            if (Instance == null)
            {
                // Only the first instance runs the pool setup in base.Awake.
                Instance = this;
                base.Awake();
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }
            DontDestroyOnLoad(gameObject);
        }

        public override void Start()
        {
            base.Start();

            StableData stableData = DataSaveManager.Instance.GetData<StableData>();
            // A nonzero StartValue set in the inspector takes precedence, and zero means the saved
            // count is used.
            if (CoinValue.StartValue == 0)
            {
                CoinValue.StartValue = stableData.CurrentCoinNumber;
            }
            // The handler is attached before Init, so it is already in place for any change that
            // Init reports.
            CoinValue.OnValueChangedEvent.AddListener(OnCoinValueChanged);
            CoinValue.Init();

            if (RubyValue.StartValue == 0)
            {
                RubyValue.StartValue = stableData.CurrentRubyNumber;
            }
            RubyValue.OnValueChangedEvent.AddListener(OnRubyValueChanged);
            RubyValue.Init();
        }

        public bool TryToBuyForCoins(IBuyable buyable)
        {
            if (CoinEnough(buyable.Price))
            {
                // AddValue is given the negated price. When there is not enough, the method
                // returns false and leaves the balance untouched.
                CoinValue.AddValue(-buyable.Price);
                return true;
            }
            return false;
        }

        public bool CoinEnough(int price)
        {
            // The check is inclusive, so a price equal to the balance succeeds and leaves zero.
            return (int)CoinValue >= price;
        }

        public void OnCoinValueChanged(Property property)
        {
            StableData stableData = DataSaveManager.Instance.GetData<StableData>();
            stableData.CurrentCoinNumber = CoinValue.CurrentValue;
            
            // Only decreases, such as purchases, play the reduce sound, with a random pitch
            // between 0.85 and 1.4.
            if (property.DeltaValue < 0)
            {
                CoinReduceSoundSource.PlaySoundRandomPitch(0.85f, 1.4f);
            }
            if (CoinDisplay.Instance != null)
            {
                CoinDisplay.Instance.UpdateDisplay();
            }
        }

        public bool TryToBuyForRubies(IBuyable buyable)
        {
            if (RubyEnough(buyable.Price))
            {
                RubyValue.AddValue(-buyable.Price);
                return true;
            }
            return false;
        }

        public bool RubyEnough(int price)
        {
            return (int)RubyValue >= price;
        }

        public void OnRubyValueChanged(Property property)
        {
            StableData stableData = DataSaveManager.Instance.GetData<StableData>();
            stableData.CurrentRubyNumber = RubyValue.CurrentValue;

            // The ruby spend sound plays only when a sound source is assigned, with a pitch
            // between 0.8 and 1.2.
            if (property.DeltaValue < 0 && RubySoundSource != null)
            {
                RubySoundSource.PlaySoundRandomPitch(0.8f, 1.2f);
            }
            if (RubyDisplay.Instance != null)
            {
                RubyDisplay.Instance.UpdateDisplay();
            }
        }
    }
}
