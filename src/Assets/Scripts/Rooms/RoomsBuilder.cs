/*
 * Opens a build prompt for a new room on one side. When coins fall short, it swaps the fonts of
 * the price and the Yes button and disables the button. Yes is wired to create the room first and
 * then subtract the price.
 */
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.UI;
using Assets.Scripts.Coins;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Rooms {
    public class RoomsBuilder : MonoBehaviour {
        public Rooms Rooms;
        public int BuildPrice;
        public Lerper QuestionLerper;
        public Text BuildPriceText;
        public Button YesButton;

        public void Awake() {
            // The price is shown with an "@" appended.
            BuildPriceText.text = BuildPrice + "@";
        }

        public void BeginBuilding(bool right) {
            QuestionLerper.Increase();
            bool coinEnough = MasterOfCoin.Instance.CoinEnough(BuildPrice);
            BuildPriceText.GetComponent<TextFontSwitcher>().SetFont(!coinEnough);
            YesButton.interactable = coinEnough;
            YesButton.GetComponent<TextFontSwitcher>().SetFont(!coinEnough);
            // Listeners from any earlier prompt are cleared, so one click builds only the side
            // chosen now and charges only once.
            YesButton.onClick.RemoveAllListeners();
            if(right) YesButton.onClick.AddListener(Rooms.CreateRoomRight);
            else YesButton.onClick.AddListener(Rooms.CreateRoomLeft);
            YesButton.onClick.AddListener(TakeAPrice);
        }

        private void TakeAPrice() {
            MasterOfCoin.Instance.CoinValue.AddValue(-BuildPrice);
        }
    }
}
