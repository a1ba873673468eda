/*
 * Hides one tutorial window by lowering its Lerper when its optional Next button or its Skip
 * button is pressed; the controller adds its own listeners to the same buttons to show what comes
 * next.
 */
using Assets.Plugins.RichUnity.Lerps;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Tutorial
{
    public class TutorialWindow : MonoBehaviour
    {
        public Lerper Lerper;

        public Button NextWindowButton;
        public Button SkipButton;
        public bool RequirePonyHud;

        public void Awake()
        {
            if (NextWindowButton != null)
            {
                NextWindowButton.onClick.AddListener(HideWindow);
            }

            SkipButton.onClick.AddListener(HideWindow);
        }

        private void HideWindow()
        {
            Lerper.Decrease();
        }
    }
}
