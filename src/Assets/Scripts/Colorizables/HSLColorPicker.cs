/*
 * Edits a color with three sliders and pushes it live to the assigned ColorizableObject. The
 * sliders hold the hue, saturation and value components that Unity's HSV conversion uses. Each
 * slider handler calls UpdateColor, which sets the target's Color and invokes OnColorChange, and
 * then tints its own handle. The hue and saturation handlers also retint the light slider. Setting
 * Color splits it into the three components and runs all three handlers, so the target is updated
 * three times.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Colorizables
{
    public class HSLColorPicker : MonoBehaviour
    {
        public Slider HueSlider;
        public Image HueSliderHand;
        public Slider SaturationSlider;
        public Image SaturationSliderHand;
        public Slider LightSlider;
        public Image LightSliderBackground;
        public Image LightSliderHand;
        public UnityEvent OnColorChange;

        public ColorizableObject ColorizableObject { get; set; }

        public Color Color
        {
            // All three sliders are read as 0 to 1 values, the range HSVToRGB expects.
            get { return Color.HSVToRGB(HueSlider.value, SaturationSlider.value, LightSlider.value); }
            set
            {
                Color.RGBToHSV(value, out float h, out float s, out float v);
                HueSlider.value = h;
                SaturationSlider.value = s;
                LightSlider.value = v;

                ChangeHueSliderColor();
                ChangeSaturationSliderColor();
                ChangeLightSliderColor();
            }
        }

        public void ChangeHueSliderColor()
        {
            UpdateColor();
            HueSliderHand.color = Color.HSVToRGB(HueSlider.value, 1f, 1f);

            ChangeLightSliderBackgroundColor();
            ChangeLightHandColor();
        }

        public void ChangeSaturationSliderColor()
        {
            UpdateColor();
            // The saturation handle is a gray running from 0.5 at no saturation to white at full
            // saturation: a slider value of 0.4 gives 0.7.
            SaturationSliderHand.color = Color.HSVToRGB(0f, 0f, 0.5f + 0.5f * SaturationSlider.value);

            ChangeLightSliderBackgroundColor();
            ChangeLightHandColor();
        }

        public void ChangeLightSliderColor()
        {
            UpdateColor();
            ChangeLightHandColor();
        }

        private void ChangeLightSliderBackgroundColor()
        {
            // The light slider background shows the current hue and saturation at full brightness.
            LightSliderBackground.color = Color.HSVToRGB(HueSlider.value, SaturationSlider.value, 1f);
        }

        private void ChangeLightHandColor()
        {
            LightSliderHand.color = Color.HSVToRGB(HueSlider.value, SaturationSlider.value, LightSlider.value);
        }

        public void UpdateColor()
        {
            // Without a target, nothing is pushed and OnColorChange is not invoked.
            if (ColorizableObject != null)
            {
                ColorizableObject.Color = Color;
                OnColorChange.Invoke();
            }
        }
    }
}
