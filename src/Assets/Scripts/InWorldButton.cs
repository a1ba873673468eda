using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts
{
    /// <summary>
    /// Button standing in the scene rather than on the canvas: a click on its collider raises
    /// OnClickEvent. A click is a press and a release over the same collider.
    /// </summary>
    public class InWorldButton : MonoBehaviour
    {
        public UnityEvent OnClickEvent = new UnityEvent();

        private bool pressed;

        private void OnMouseDown()
        {
            pressed = true;
        }

        private void OnMouseUpAsButton()
        {
            if (pressed)
            {
                pressed = false;
                OnClickEvent.Invoke();
            }
        }
    }
}
