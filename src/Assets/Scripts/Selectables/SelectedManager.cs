using UnityEngine;

namespace Assets.Scripts.Selectables
{
    /// <summary>
    /// Knows the one selected object of the scene. Selecting another object first unselects the
    /// current one, unless the current one does not allow it.
    /// </summary>
    public class SelectedManager : MonoBehaviour
    {
        public static SelectedManager Instance;

        /// <summary>
        /// The selected object, or null.
        /// </summary>
        public SelectableObjectEvent Selected { get; set; }

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Makes the object the selected one. False when it already is, or when the current one
        /// may not be unselected now.
        /// </summary>
        public bool Select(SelectableObjectEvent selectable)
        {
            if (Selected == selectable)
            {
                return false;
            }

            if (Selected != null)
            {
                if (!Selected.UnselectAllowed)
                {
                    return false;
                }
                Selected.UnselectIgnoringAllowance();
            }

            Selected = selectable;
            return true;
        }
    }
}
