/*
 * Quits the application when the Button on the same object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class AppExitButton : MonoBehaviour
    {
        public void Awake()
        {
            GetComponent<Button>().onClick.AddListener(OnButtonClick);
        }

        private void OnButtonClick()
        {
            Application.Quit();
        }
    }
}
