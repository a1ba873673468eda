using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Coins
{
    /// <summary>
    /// Shows MasterOfCoin's ruby balance. Next to it is the button that earns rubies by watching a
    /// video; its animation runs while a ruby purchase cannot be afforded.
    /// </summary>
    public class RubyDisplay : MonoBehaviour
    {
        public static RubyDisplay Instance { get; private set; }

        public Text Text;
        public Animator VideoButtonAnimator;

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
            Text.text = MasterOfCoin.Instance.RubyValue.CurrentValue.ToString();
        }

        public void StartVideoButtonAnimation()
        {
            VideoButtonAnimator.enabled = true;
        }

        public void StopVideoButtonAnimation()
        {
            VideoButtonAnimator.enabled = false;
        }
    }
}
