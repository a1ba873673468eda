using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Managers
{
    /// <summary>
    /// The pause button: a click stops game time and opens the pause (options) menu; Resume closes
    /// the menu and lets time run again. Unscaled time keeps running while paused.
    /// </summary>
    public class GamePauser : MonoBehaviour
    {
        public static GamePauser Instance { get; private set; }

        public GameObject PauseMenu;

        private void Awake()
        {
            Instance = this;
            GetComponent<Button>().onClick.AddListener(Pause);
        }

        public void Pause()
        {
            Time.timeScale = 0f;
            PauseMenu.SetActive(true);
        }

        public void Resume()
        {
            Time.timeScale = 1f;
            PauseMenu.SetActive(false);
        }
    }
}
