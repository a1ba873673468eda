// Stand-in for the Unity engine's UI (UnityEngine.UI): buttons, toggles, sliders, text and images, written from the
// game's calls. Nothing is drawn; they keep the values scripts set and raise their events. A host clicks with
// OnPointerClick, as the engine does for a pointer click.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Anything the UI shows; it lives on a RectTransform.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        /// <summary>Sizes the RectTransform to the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            if (sprite != null)
            {
                GetComponent<RectTransform>().sizeDelta = sprite.rect.size;
            }
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        /// <summary>The image that shows the control: the one on the same object.</summary>
        public Image image
        {
            get { return GetComponent<Image>(); }
        }

        public bool IsInteractable()
        {
            return interactable;
        }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();

        /// <summary>A click: raises onClick when the button is active, enabled and interactable.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable())
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        [SerializeField]
        private bool isOnValue;

        [SerializeField]
        private ToggleGroup groupValue;

        /// <summary>Raises onValueChanged when the value changes. Turning on switches the group's other toggles
        /// off; the group's last toggle that is on stays on unless the group allows switching off.</summary>
        public bool isOn
        {
            get { return isOnValue; }
            set
            {
                if (value == isOnValue)
                {
                    return;
                }
                if (!value && groupValue != null && !groupValue.allowSwitchOff && !groupValue.AnyOtherOn(this))
                {
                    return;
                }
                isOnValue = value;
                if (value && groupValue != null)
                {
                    groupValue.SwitchOthersOff(this);
                }
                onValueChanged.Invoke(value);
            }
        }

        public ToggleGroup group
        {
            get { return groupValue; }
            set
            {
                if (groupValue != null)
                {
                    groupValue.Unregister(this);
                }
                groupValue = value;
                if (value != null)
                {
                    value.Register(this);
                    if (isOnValue)
                    {
                        value.SwitchOthersOff(this);
                    }
                }
            }
        }

        /// <summary>A click: flips isOn when the toggle is active, enabled and interactable.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable())
            {
                isOn = !isOn;
            }
        }

        private void OnEnable()
        {
            if (groupValue != null)
            {
                groupValue.Register(this);
            }
        }

        private void OnDisable()
        {
            if (groupValue != null)
            {
                groupValue.Unregister(this);
            }
        }
    }

    /// <summary>Keeps at most one of its toggles on.</summary>
    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;

        private readonly List<Toggle> toggles = new List<Toggle>();

        internal void Register(Toggle toggle)
        {
            if (!toggles.Contains(toggle))
            {
                toggles.Add(toggle);
            }
        }

        internal void Unregister(Toggle toggle)
        {
            toggles.Remove(toggle);
        }

        internal bool AnyOtherOn(Toggle toggle)
        {
            return toggles.Exists(other => other != toggle && other.isOn);
        }

        internal void SwitchOthersOff(Toggle toggle)
        {
            foreach (Toggle other in toggles.ToArray())
            {
                if (other != toggle && other.isOn)
                {
                    other.isOn = false;
                }
            }
        }
    }

    public class Slider : Selectable
    {
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        [SerializeField]
        private float maxValueField = 1f;

        [SerializeField]
        private float valueField;

        /// <summary>Kept between 0 and maxValue; raises onValueChanged when it changes.</summary>
        public float value
        {
            get { return valueField; }
            set
            {
                float clamped = Mathf.Clamp(value, 0f, maxValueField);
                if (clamped == valueField)
                {
                    return;
                }
                valueField = clamped;
                onValueChanged.Invoke(clamped);
            }
        }

        public float maxValue
        {
            get { return maxValueField; }
            set
            {
                maxValueField = value;
                this.value = valueField;
            }
        }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800f, 600f);
    }
}
