using Assets.Scripts.Colorizables;
using UnityEngine;

namespace Assets.Scripts.Patterns
{
    /// <summary>
    /// A colourable object that also shows one pattern from PatternChanger's list.
    /// </summary>
    public abstract class PatternObject : ColorizableObject
    {
        public int PatternIndex;
        /// <summary>
        /// Denying the change also puts back the pattern shown when the session began, and closes
        /// the pattern editor without charging.
        /// </summary>
        public override void OnColorDeny()
        {
            base.OnColorDeny();
            SetPattern(PatternChanger.Instance.BeginPatternIndex);
            // With both price labels hidden, End closes the editor charging nothing.
            PatternChanger.Instance.ColorPriceText.gameObject.SetActive(false);
            PatternChanger.Instance.PatternPriceText.gameObject.SetActive(false);
            PatternChanger.Instance.End();
        }

        public abstract Sprite Sprite { get; set; }

        public virtual void Start()
        {
            SetPattern(PatternIndex);
        }

        public override void OnColorApply()
        {
            base.OnColorApply();
            PatternChanger.Instance.End();
        }
        public void SetNextPattern()
        {
            SetPattern(PatternIndex + 1);
        }
        public void SetPrevPattern()
        {
            SetPattern(PatternIndex - 1);
        }

        /// <summary>
        /// The index is not range-checked here; it relies on the changer's Prev and Next buttons.
        /// </summary>
        public void SetPattern(int patternIndex)
        {
            PatternIndex = patternIndex;
            Sprite = PatternChanger.Instance.Patterns[patternIndex].Sprite;
        }
        public override void OnColorChangeBegin()
        {
            base.OnColorChangeBegin();
            PatternChanger.Instance.Begin(this);
        }
    }
}
