using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Coins
{
    /// <summary>
    /// Shows MasterOfCoin's coin balance. MasterOfCoin refreshes it on every balance change.
    /// </summary>
    public class CoinDisplay : MonoBehaviour
    {
        public static CoinDisplay Instance { get; private set; }

        public Text Text;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            UpdateDisplay();
        }

        public void UpdateDisplay()
        {
            Text.text = MasterOfCoin.Instance.CoinValue.CurrentValue.ToString();
        }
    }
}
