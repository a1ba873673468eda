// Stand-in for the game's RichUnity utility plug-in: Assets.Plugins.RichUnity.Lerps (written from the game's calls).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Plugins.RichUnity.Lerps
{
    /// <summary>
    /// Moves Value between 0 and 1 over Duration seconds of unscaled time (so it runs while the game is paused)
    /// and applies it to its Lerps. Begin events are raised by Increase/Decrease, end events on the frame the
    /// value reaches 1 or 0 (the next frame if it is there already).
    /// </summary>
    public class Lerper : MonoBehaviour
    {
        public float Duration = 0.5f;

        /// <summary>0 is the decreased end, 1 the increased end.</summary>
        public float Value;

        /// <summary>The values driven by this lerper.</summary>
        public List<Lerp> Lerps = new List<Lerp>();

        public UnityEvent IncreasingBeginEvent = new UnityEvent();
        public UnityEvent IncreasingEndEvent = new UnityEvent();
        public UnityEvent DecreasingBeginEvent = new UnityEvent();
        public UnityEvent DecreasingEndEvent = new UnityEvent();

        /// <summary>True once Increase or Decrease has been called since the start or the last Reset.</summary>
        public bool Began { get; private set; }

        /// <summary>1 while increasing, -1 while decreasing, 0 when still.</summary>
        private int direction;

        /// <summary>Puts the driven values at the current Value.</summary>
        public void Start()
        {
            this.ApplyValue();
        }

        public void Increase()
        {
            this.Began = true;
            this.direction = 1;
            this.IncreasingBeginEvent.Invoke();
        }

        public void Decrease()
        {
            this.Began = true;
            this.direction = -1;
            this.DecreasingBeginEvent.Invoke();
        }

        /// <summary>Stops, returns to 0 without events and clears Began.</summary>
        public void Reset()
        {
            this.direction = 0;
            this.Began = false;
            this.Value = 0f;
            this.ApplyValue();
        }

        protected virtual float DeltaTime
        {
            get { return Time.unscaledDeltaTime; }
        }

        private void Update()
        {
            if (this.direction == 0)
            {
                return;
            }

            this.Value = Mathf.Clamp01(this.Value + this.direction * this.DeltaTime / this.Duration);
            this.ApplyValue();

            if (this.direction > 0 && this.Value >= 1f)
            {
                this.direction = 0;
                this.IncreasingEndEvent.Invoke();
            }
            else if (this.direction < 0 && this.Value <= 0f)
            {
                this.direction = 0;
                this.DecreasingEndEvent.Invoke();
            }
        }

        private void ApplyValue()
        {
            foreach (Lerp lerp in this.Lerps)
            {
                lerp.Apply(this.Value);
            }
        }
    }

    /// <summary>A Lerper whose time runs TimeScale times as fast.</summary>
    public class TimeScaleLerper : Lerper
    {
        public float TimeScale = 1f;

        protected override float DeltaTime
        {
            get { return base.DeltaTime * this.TimeScale; }
        }
    }

    /// <summary>A value a Lerper drives: Apply gets the lerper's 0..1 position.</summary>
    public abstract class Lerp : MonoBehaviour
    {
        public abstract void Apply(float value);
    }

    /// <summary>Tints SpriteRenderer from BeginValue (0) to EndValue (1).</summary>
    public class SpriteColorLerp : Lerp
    {
        public Color BeginValue = Color.white;
        public Color EndValue = Color.white;
        public SpriteRenderer SpriteRenderer;

        public override void Apply(float value)
        {
            this.SpriteRenderer.color = new Color(
                this.BeginValue.r + (this.EndValue.r - this.BeginValue.r) * value,
                this.BeginValue.g + (this.EndValue.g - this.BeginValue.g) * value,
                this.BeginValue.b + (this.EndValue.b - this.BeginValue.b) * value,
                this.BeginValue.a + (this.EndValue.a - this.BeginValue.a) * value);
        }
    }
}
