using Assets.Scripts.Selectables;
using UnityEngine;

namespace Assets.Scripts.Colorizables
{
    /// <summary>
    /// Recolours one ColorizableObject at a time through the colour picker. Apply keeps the new
    /// colour; Deny puts back the colour the object had when the change began. Both are meant for
    /// the UI's apply and deny buttons.
    /// </summary>
    public class ObjectColorChanger : MonoBehaviour
    {
        public static ObjectColorChanger Instance { get; private set; }

        public HSLColorPicker ColorPicker;
        public GameObject UI;

        /// <summary>
        /// The object's colour when the current change began.
        /// </summary>
        public Color ObjectStartColor { get; private set; }

        private ColorizableObject colorizableObject;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Takes over from any object changed before without applying or denying it, so several
        /// objects can be edited in turn, as on the pony creation screen.
        /// </summary>
        public void BeginColorChange(ColorizableObject colorizableObject)
        {
            this.colorizableObject = colorizableObject;
            ObjectStartColor = colorizableObject.Color;

            // The sliders take the object's colour while the picker has no target, so the object is
            // not rewritten and OnColorChange is not raised just by opening the picker.
            ColorPicker.ColorizableObject = null;
            ColorPicker.Color = ObjectStartColor;
            ColorPicker.ColorizableObject = colorizableObject;
            UI.SetActive(true);
        }

        public void Apply()
        {
            ColorizableObject changedObject = EndColorChange();
            changedObject.OnColorApply();
        }

        public void Deny()
        {
            ColorizableObject changedObject = EndColorChange();
            changedObject.Color = ObjectStartColor;
            changedObject.OnColorDeny();
        }

        private ColorizableObject EndColorChange()
        {
            ColorizableObject changedObject = colorizableObject;
            colorizableObject = null;
            ColorPicker.ColorizableObject = null;
            UI.SetActive(false);
            // An object selected to be recoloured, such as a wall, gives the selection up, so a
            // tap on it begins a change again.
            SelectableObjectEvent selectable = changedObject.GetComponent<SelectableObjectEvent>();
            if (selectable != null)
            {
                selectable.UnselectIgnoringAllowance();
            }
            return changedObject;
        }
    }
}
