/*
 * Opens the address stored in Link through Application.OpenURL when the required Button on the
 * same object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    [RequireComponent(typeof(Button))]
    public class FollowLinkButton : MonoBehaviour
    {
        public string Link;

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(OnButtonClick);
        }

        private void OnButtonClick()
        {
            Application.OpenURL(Link);
        }
    }
}
