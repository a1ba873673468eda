using UnityEngine;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// Drop zone at the top of the screen, shown while a dragged item is over it and can be put
    /// back into the inventory. It is hidden from the start.
    /// </summary>
    public class ToInventoryUI : MonoBehaviour
    {
        public static ToInventoryUI Instance;

        private void Awake()
        {
            Instance = this;
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
