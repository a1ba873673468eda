/*
 * Spends Price rubies on click, then calls OnBuy, an empty hook for subclasses. Update polls the
 * ruby balance every frame. When the balance falls short it disables the button and starts
 * RubyDisplay's video-button animation, and it reverses both once the balance is enough again.
 */
using Assets.Scripts.Coins;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class BuyForRubiesButton : MonoBehaviour
    {
        public Button Button;
        public int Price;

        public void Start()
        {
            Button.onClick.AddListener(OnClick);
        }

        public void OnClick()
        {
            // No balance check happens here; the button is only clickable while Update has found
            // enough rubies.
            MasterOfCoin.Instance.RubyValue.AddValue(-Price);
            OnBuy();
        }

        public virtual void OnBuy()
        {
        }

        /// <summary>
        /// Disabling stops the animation and re-enables the button, so a hidden button leaves
        /// neither behind.
        /// </summary>
        public void OnDisable()
        {
            RubyDisplay.Instance.StopVideoButtonAnimation();
            Button.interactable = true;
        }

        public void Update()
        {
            if (Button.IsInteractable())
            {
                if (!MasterOfCoin.Instance.RubyEnough(Price))
                {
                    Button.interactable = false;
                    RubyDisplay.Instance.StartVideoButtonAnimation();
                }
            }
            else
            {
                if (MasterOfCoin.Instance.RubyEnough(Price))
                {
                    Button.interactable = true;
                    RubyDisplay.Instance.StopVideoButtonAnimation();
                }
            }
        }
    }
}
