/*
 * Builds scene objects, UI controls and placeholder assets for the scene and prefab builders. The
 * helpers stack: Object creates and parents a GameObject, and Object<T> adds one component to it.
 * Renderer, Image, Text, Button and the price controls then add a placeholder sprite, a label or a
 * font switcher on top. Controls fills a component's empty public control fields by reflection.
 * Call turns a method or property setter of an object into a listener bound to that object.
 */
using System;
using System.Reflection;
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.UI;
using Assets.Scripts.Colorizables;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// What the editor places: objects, UI controls, and blank placeholder art and silent sound for the
    /// assets the game's files do not bring.
    /// </summary>
    public static class Make
    {
        public static GameObject Object(string name, Transform parent = null, bool active = true)
        {
            var gameObject = new GameObject(name);
            if (parent != null)
            {
                // Passing false keeps the local position, rotation and scale, so a child starts at
                // its parent's origin rather than keeping a world placement.
                gameObject.transform.SetParent(parent, false);
            }
            if (!active)
            {
                // Only an explicit false deactivates the object; otherwise it stays active as
                // newly created.
                gameObject.SetActive(false);
            }
            return gameObject;
        }

        public static T Object<T>(string name, Transform parent = null, bool active = true) where T : Component
        {
            // The component is added to the new object and returned, so callers reach the object
            // through its gameObject.
            return Object(name, parent, active).AddComponent<T>();
        }

        public static Sprite Sprite(string name, int width = 100, int height = 100)
        {
            // The texture is a fresh, unfilled one of the given size, the rect covers all of it
            // and the pivot is its centre; with the defaults this gives a 100 by 100 sprite.
            Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }

        public static Sprite[] Sprites(string name, int count)
        {
            var sprites = new Sprite[count];
            for (int i = 0; i < count; i++)
            {
                // Each sprite's name is the base name plus its index, so Sprites("Health", 2)
                // gives Health0 and Health1.
                sprites[i] = Sprite(name + i);
            }
            return sprites;
        }

        public static AudioClip Clip(string name, float seconds = 0.5f)
        {
            // The clip is mono at 44100 samples a second, so the 0.5 second default gives 22050
            // samples; the count is truncated to an int.
            return AudioClip.Create(name, (int) (44100 * seconds), 1, 44100, false);
        }

        public static SpriteRenderer Renderer(string name, Transform parent, bool active = true)
        {
            var renderer = Object<SpriteRenderer>(name, parent, active);
            // The placeholder sprite takes the renderer's own name.
            renderer.sprite = Sprite(name);
            return renderer;
        }

        public static SoundSource Sound(string name, Transform parent)
        {
            var sound = Object<SoundSource>(name, parent);
            // The clip takes the object's name and the half-second default length.
            sound.SoundClip = Clip(name);
            return sound;
        }

        public static SoundBundle Sounds(GameObject gameObject, string name, int count)
        {
            var bundle = gameObject.AddComponent<SoundBundle>();
            bundle.Clips = new AudioClip[count];
            for (int i = 0; i < count; i++)
            {
                // Clip names follow the Sprites pattern: Sounds(x, "Laugh", 2) holds Laugh0 and
                // Laugh1.
                bundle.Clips[i] = Clip(name + i);
            }
            return bundle;
        }

        public static Lerper Lerper(GameObject gameObject, float value = 0f)
        {
            var lerper = gameObject.AddComponent<Lerper>();
            lerper.Value = value;
            return lerper;
        }

        public static Text Text(string name, Transform parent, string text = "", bool active = true)
        {
            var label = Object<Text>(name, parent, active);
            label.text = text;
            return label;
        }

        public static Image Image(string name, Transform parent, bool active = true)
        {
            var image = Object<Image>(name, parent, active);
            image.sprite = Sprite(name);
            return image;
        }

        /// <summary>A button with a label under it.</summary>
        public static Button Button(string name, Transform parent, UnityAction onClick = null, bool active = true)
        {
            // The button is added to the Image's object, so the image is its graphic. A child
            // named with "Label" appended shows the button's own name: Button("Play", ...) gets a
            // child PlayLabel reading "Play".
            var button = Image(name, parent, active).gameObject.AddComponent<Button>();
            Text(name + "Label", button.transform, name);
            if (onClick != null)
            {
                // A null onClick leaves the button with no listener, as Controls does for its
                // buttons.
                button.onClick.AddListener(onClick);
            }
            return button;
        }

        /// <summary>A button whose label greys out when the player cannot pay.</summary>
        public static Button PriceButton(string name, Transform parent, UnityAction onClick = null, bool active = true)
        {
            var button = Button(name, parent, onClick, active);
            // The root holds an Image but no Text, so the first Text found, inactive ones
            // included, is the label made by Button.
            button.GetComponentInChildren<Text>(true).gameObject.AddComponent<TextFontSwitcher>();
            return button;
        }

        public static Text PriceText(string name, Transform parent, bool active = true)
        {
            var text = Text(name, parent, "", active);
            text.gameObject.AddComponent<TextFontSwitcher>();
            return text;
        }

        public static Toggle Toggle(string name, Transform parent, ToggleGroup group = null)
        {
            var toggle = Image(name, parent).gameObject.AddComponent<Toggle>();
            // A null group leaves the toggle ungrouped.
            toggle.group = group;
            return toggle;
        }

        /// <summary>Hue, saturation and value sliders; each slider refreshes the picker as it moves.</summary>
        public static HSLColorPicker ColorPicker(string name, Transform parent)
        {
            var picker = Object<HSLColorPicker>(name, parent);
            picker.OnColorChange = new UnityEvent();
            picker.HueSlider = Object<Slider>("Hue", picker.transform);
            picker.HueSliderHand = Image("HueHand", picker.HueSlider.transform);
            picker.SaturationSlider = Object<Slider>("Saturation", picker.transform);
            picker.SaturationSliderHand = Image("SaturationHand", picker.SaturationSlider.transform);
            picker.LightSlider = Object<Slider>("Light", picker.transform);
            picker.LightSliderBackground = Image("LightBackground", picker.LightSlider.transform);
            picker.LightSliderHand = Image("LightHand", picker.LightSlider.transform);
            // Each listener ignores the slider value it is passed and only calls the picker's
            // refresh method for that slider.
            picker.HueSlider.onValueChanged.AddListener(value => picker.ChangeHueSliderColor());
            picker.SaturationSlider.onValueChanged.AddListener(value => picker.ChangeSaturationSliderColor());
            picker.LightSlider.onValueChanged.AddListener(value => picker.ChangeLightSliderColor());
            return picker;
        }

        /// <summary>
        /// Gives every unset public Button, Toggle, Image and Text field of the component a control of
        /// the field's name under parent, as a window whose controls are all its own is laid out.
        /// </summary>
        public static void Controls(Component component, Transform parent)
        {
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                // The cast uses UnityEngine.Object, so its overloaded inequality also treats
                // destroyed objects as unset. Any value that is not an engine object yields null
                // here, but only the four control types below are then acted on.
                if (field.GetValue(component) as Object != null)
                {
                    continue;
                }
                if (field.FieldType == typeof(Button))
                {
                    field.SetValue(component, Button(field.Name, parent));
                }
                else if (field.FieldType == typeof(Toggle))
                {
                    field.SetValue(component, Toggle(field.Name, parent));
                }
                else if (field.FieldType == typeof(Image))
                {
                    field.SetValue(component, Image(field.Name, parent));
                }
                else if (field.FieldType == typeof(Text))
                {
                    // Text fields get a price text, which carries a font switcher, rather than a
                    // plain label.
                    field.SetValue(component, PriceText(field.Name, parent));
                }
            }
        }

        /// <summary>
        /// A listener the editor stores as target object and method: it stays on the object's copy
        /// when the object is instantiated (used inside prefabs, where closures would keep the prefab).
        /// </summary>
        public static UnityAction<T> Call<T>(Object target, string method)
        {
            // A method of that name, public or not, is preferred; otherwise the property's setter
            // is taken. For Call<bool>(image, "enabled") there is no method named enabled, so the
            // enabled setter is used. If neither exists, reading SetMethod throws.
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?? target.GetType().GetProperty(method).SetMethod;
            // The delegate is bound to the given target, so the stored listener names that object
            // and method rather than a closure.
            return (UnityAction<T>) Delegate.CreateDelegate(typeof(UnityAction<T>), target, info);
        }
    }
}
