// Stand-in for the game's RichUnity utility plug-in: Assets.Plugins.RichUnity.UI (written from the game's calls).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Plugins.RichUnity.UI
{
    /// <summary>A UI button that acts when it is pressed down, not on release.</summary>
    public class PressableButton : MonoBehaviour
    {
        public UnityEvent OnPress = new UnityEvent();

        /// <summary>The engine's pointer-down on this element.</summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            this.OnPress.Invoke();
        }
    }

    /// <summary>
    /// Switches the Text (this object's or its child's) between its own look and the switched one (a greyed price
    /// the player cannot pay, a greyed option); the look is the text colour.
    /// </summary>
    public class TextFontSwitcher : MonoBehaviour
    {
        public Color SwitchedColor = new Color(0.5f, 0.5f, 0.5f, 1f);

        private Color normalColor;
        private bool normalColorKnown;

        public void SetFont(bool switched)
        {
            Text text = this.GetComponentInChildren<Text>(true);
            if (!this.normalColorKnown)
            {
                this.normalColor = text.color;
                this.normalColorKnown = true;
            }
            text.color = switched ? this.SwitchedColor : this.normalColor;
        }
    }
}
