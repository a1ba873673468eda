/*
 * Runs a pattern and wall-colour editing session for one PatternObject at a time. Begin stores the
 * object and its starting pattern index, shows the UI and listens to the colour picker. The arrow
 * buttons step the pattern and refresh the UI, and End charges the current total and closes the
 * session. The total comes from which price labels are visible: the pattern price while the index
 * differs from the starting one, and the colour price once the colour has left the start colour.
 * The apply button is enabled only when the player has enough coins.
 */
using Assets.Plugins.RichUnity.UI;
using Assets.Scripts.Coins;
using Assets.Scripts.Colorizables;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Patterns
{
    public class PatternChanger : MonoBehaviour
    {
        public List<Pattern> Patterns;

        public static PatternChanger Instance;

        PatternObject patternObject;

        public GameObject UI;

        public Button BuyPatternButton;
        public Text PatternPriceText;

        public Button PrevPatternButton;
        public Button NextPatternButton;

        public Button ApplyButton;
        public Text TotalPriceText;

        public Text ColorPriceText;
        public int ChangeWallColorPrice;

        public Button RevertButton;

        public int BeginPatternIndex { get; set; }

        /// <summary>
        /// Keeps the first instance as Instance and destroys later copies, so listeners are wired
        /// once, on the kept instance. The buy button only displays the current pattern's sprite
        /// and is never made clickable.
        /// </summary>
        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                BuyPatternButton.interactable = false;
                PrevPatternButton.onClick.AddListener(SetPrevPattern);
                NextPatternButton.onClick.AddListener(SetNextPattern);
                RevertButton.onClick.AddListener(OnRevertButtonClick);

                ColorPriceText.gameObject.SetActive(false);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Restores the picker to the start colour and drops the colour charge; the pattern choice
        /// is left as it is.
        /// </summary>
        void OnRevertButtonClick()
        {
            ObjectColorChanger.Instance.ColorPicker.Color = ObjectColorChanger.Instance.ObjectStartColor;
            ObjectColorChanger.Instance.ColorPicker.UpdateColor();
            ColorPriceText.gameObject.SetActive(false);
            UpdateResultUI();
        }

        void OnWallColorChange()
        {
            // Only ever switches the colour charge on. Moving the picker back to the start colour
            // keeps it shown until Revert hides it.
            if (ColorPriceText.gameObject.activeSelf == false &&
                ObjectColorChanger.Instance.ObjectStartColor != ObjectColorChanger.Instance.ColorPicker.Color)
            {
                ColorPriceText.gameObject.SetActive(true);
                UpdateResultUI();
            }
        }
        public void Begin(PatternObject patternObject)
        {
            this.patternObject = patternObject;
            // Recorded so the pattern is charged only when it changes, and so a denial can restore
            // it.
            BeginPatternIndex = patternObject.PatternIndex;
            this.UI.SetActive(true);

            // Removed again in End; without End this listener would stay attached into the next
            // session.
            ObjectColorChanger.Instance.ColorPicker.OnColorChange.AddListener(OnWallColorChange);
            ColorPriceText.text = ChangeWallColorPrice + "@";
            ColorPriceText.gameObject.SetActive(false);

            UpdatePatternUI();
            UpdateResultUI();
        }

        void UpdatePatternUI()
        {
            Pattern pattern = Patterns[patternObject.PatternIndex];
            
            BuyPatternButton.image.sprite = pattern.Sprite;
            PatternPriceText.text = pattern.Price + "@";

            if (patternObject.PatternIndex == BeginPatternIndex)
            {
                PatternPriceText.gameObject.SetActive(false);
            }
            else
            {
                PatternPriceText.gameObject.SetActive(true);
            }

            // Hides the arrow that would step past either end; with three patterns, index 2 shows
            // only Prev.
            if (patternObject.PatternIndex == 0)
            {
                PrevPatternButton.gameObject.SetActive(false);
                NextPatternButton.gameObject.SetActive(true);
            }
            else if (patternObject.PatternIndex == Patterns.Count - 1)
            {
                PrevPatternButton.gameObject.SetActive(true);
                NextPatternButton.gameObject.SetActive(false);
            }
            else
            {
                PrevPatternButton.gameObject.SetActive(true);
                NextPatternButton.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Recomputes the total after every change; TextFontSwitcher receives true when the coins
        /// are not enough.
        /// </summary>
        void UpdateResultUI()
        {
            int totalPrice = CalculatePrice();
            bool payingAvailable = MasterOfCoin.Instance.CoinEnough(totalPrice);

            TotalPriceText.text = totalPrice + "@";
            TotalPriceText.gameObject.GetComponent<TextFontSwitcher>().SetFont(!payingAvailable);
            ApplyButton.interactable = payingAvailable;
        }

        int CalculatePrice()
        {
            int totalPrice = 0;

            // Example: a colour price of 50 and a selected pattern costing 30, with both labels
            // visible, give 80; with both hidden the total is 0.
            if (ColorPriceText.gameObject.activeSelf)
            {
                totalPrice += ChangeWallColorPrice;
            }
            if (PatternPriceText.gameObject.activeSelf)
            {
                totalPrice += Patterns[patternObject.PatternIndex].Price;
            }

            return totalPrice;
        }
        /// <summary>
        /// Charges whatever the visible labels add up to at call time, so callers hide the labels
        /// first to close without charging. It clears patternObject, so the arrow handlers must not
        /// run before the next Begin.
        /// </summary>
        public void End()
        {
            MasterOfCoin.Instance.CoinValue.CurrentValue -= CalculatePrice();
            ObjectColorChanger.Instance.ColorPicker.OnColorChange.RemoveListener(OnWallColorChange);
            patternObject = null;
            UI.SetActive(false);
        }

        void SetNextPattern()
        {
            patternObject.SetNextPattern();
            UpdatePatternUI();
            UpdateResultUI();
        }

        void SetPrevPattern()
        {
            patternObject.SetPrevPattern();
            UpdatePatternUI();
            UpdateResultUI();
        }
    }
}
