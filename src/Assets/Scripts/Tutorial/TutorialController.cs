/*
 * Runs a first-launch walkthrough that steps through a fixed sequence of windows, showing each by
 * raising its Lerper. Start wires the window buttons and begins the sequence when the saved stable
 * data says it hasn't been shown yet. Each Next press advances an index. Any Skip press, or
 * running past the last window, raises the closing window, and only that window's Skip button ends
 * the tutorial and records it in the save data. The Image on this object is enabled while the
 * tutorial runs and disabled when it finishes.
 */
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Managers;
using Assets.Scripts.Save.Data;
using Ponies;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Tutorial
{
    public class TutorialController : MonoBehaviour
    {
        public TutorialWindow[] TutorialWindows;
        public TutorialWindow LastTutorialWindow;

        private StableData stableData;


        /// <summary>
        /// -1 means no window is shown yet; ShowNextWindow increments before indexing, so the first
        /// call shows window 0.
        /// </summary>
        private int currentWindowIndex = -1;

        /// <summary>
        /// Set in Start, so other code can restart the tutorial or jump to its end only after this
        /// object has started.
        /// </summary>
        public static TutorialController Instance;

        public void Start()
        {
            Instance = this;
            stableData = DataSaveManager.Instance.GetData<StableData>();

            foreach (var tutorialWindow in TutorialWindows)
            {
                if (tutorialWindow.NextWindowButton != null)
                {
                    tutorialWindow.NextWindowButton.onClick.AddListener(ShowNextWindow);
                }

                tutorialWindow.SkipButton.onClick.AddListener(OnSkipButtonClick);
            }

            // Skip on the other windows only shows the closing window; this listener is what marks
            // the tutorial as seen.
            LastTutorialWindow.SkipButton.onClick.AddListener(FinishTutorial);

            if (!stableData.TutorialShowed)
            {
                BeginTutorial();
            }
        }

        public void BeginTutorial()
        {
            // On a restart, the index is reset and every child window is lowered, so the sequence
            // begins again from window 0 with nothing left on screen.
            if (currentWindowIndex != -1)
            {
                currentWindowIndex = -1;

                TutorialWindow[] components = GetComponentsInChildren<TutorialWindow>();
                foreach (TutorialWindow component in components)
                {
                    component.Lerper.Decrease();
                }
            }

            ShowNextWindow();

            GetComponent<Image>().enabled = true;
        }

        private void FinishTutorial()
        {
            if (!stableData.TutorialShowed)
            {
                stableData.TutorialShowed = true;
            }

            GetComponent<Image>().enabled = false;
        }

        private void OnSkipButtonClick()
        {
            ShowLastTutorialWindow();
        }

        public void ShowLastTutorialWindow()
        {
            LastTutorialWindow.Lerper.Increase();
        }

        public void ShowNextWindow()
        {
            currentWindowIndex++;

            // With 3 windows, calls reaching indexes 0, 1 and 2 show those windows; the call that
            // reaches 3 shows the closing window instead.
            if (currentWindowIndex <= TutorialWindows.Length - 1)
            {
                TutorialWindows[currentWindowIndex].Lerper.Increase();

                if (TutorialWindows[currentWindowIndex].RequirePonyHud)
                {
                    // Switching the first pony's portrait toggle off and then on makes its change
                    // handlers run even when it was already on, so the pony HUD is open for this
                    // window.
                    PoniesManager.Instance.Ponies[0].PonyPortrate.GetComponent<Toggle>().isOn = false;
                    PoniesManager.Instance.Ponies[0].PonyPortrate.GetComponent<Toggle>().isOn = true;
                }
            }
            else
            {
                ShowLastTutorialWindow();
            }
        }
    }
}
