using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Selectables
{
    /// <summary>
    /// Object selected by a click on its collider. OnSelectEvent is raised when it becomes the
    /// selected object and OnUnselectEvent when it stops being it. While UnselectAllowed is off, a
    /// click on another object does not take the selection away from it.
    /// </summary>
    public class SelectableObjectEvent : MonoBehaviour
    {
        public UnityEvent OnSelectEvent = new UnityEvent();
        public UnityEvent OnUnselectEvent = new UnityEvent();

        public bool UnselectAllowed = true;

        private void OnMouseUpAsButton()
        {
            if (SelectedManager.Instance.Select(this))
            {
                OnSelectEvent.Invoke();
            }
        }

        public void UnselectIgnoringAllowance()
        {
            if (SelectedManager.Instance.Selected == this)
            {
                SelectedManager.Instance.Selected = null;
                OnUnselectEvent.Invoke();
            }
        }
    }
}
