// Stand-in for the game's RichUnity utility plug-in: Assets.Plugins.RichUnity.Properties (written from the game's calls).
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Plugins.RichUnity.Properties
{
    /// <summary>
    /// A bounded int value (a need, a balance, a score) that reports each change. Its numbers are fields, so the
    /// save keeps them; the events are not saved.
    /// </summary>
    [Serializable]
    public class Property
    {
        /// <summary>Value that Init gives a property that has never been initialized.</summary>
        public int StartValue;
        public int MinValue;
        public int MaxValue = int.MaxValue;

        [SerializeField] private int currentValue;

        /// <summary>Set by the first Init, so a loaded property keeps its saved value.</summary>
        [SerializeField] private bool initialized;

        [NonSerialized] private UnityEvent<Property> onValueChangedEvent;
        [NonSerialized] private UnityEvent onZeroOutEvent;
        [NonSerialized] private UnityEvent onRessurectEvent;

        /// <summary>Called with this property after every AddValue or CurrentValue write, also when the value
        /// stayed the same (DeltaValue 0).</summary>
        public UnityEvent<Property> OnValueChangedEvent
        {
            get { return this.onValueChangedEvent ?? (this.onValueChangedEvent = new UnityEvent<Property>()); }
        }

        /// <summary>Called when the value drops to zero from another value.</summary>
        public UnityEvent OnZeroOutEvent
        {
            get { return this.onZeroOutEvent ?? (this.onZeroOutEvent = new UnityEvent()); }
        }

        /// <summary>Called when the value rises above zero from zero.</summary>
        public UnityEvent OnRessurectEvent
        {
            get { return this.onRessurectEvent ?? (this.onRessurectEvent = new UnityEvent()); }
        }

        /// <summary>The change made by the last AddValue or CurrentValue write, after clamping.</summary>
        public int DeltaValue { get; private set; }

        /// <summary>Writing clamps to MinValue..MaxValue and raises the events like AddValue.</summary>
        public int CurrentValue
        {
            get { return this.currentValue; }
            set { this.Change(value); }
        }

        /// <summary>
        /// The first call sets the value to StartValue (clamped); later calls, and calls on a loaded property, keep
        /// the value. No event is raised.
        /// </summary>
        public void Init()
        {
            if (!this.initialized)
            {
                this.currentValue = this.Clamp(this.StartValue);
                this.initialized = true;
            }
            this.DeltaValue = 0;
        }

        public void AddValue(int value)
        {
            this.Change((long) this.currentValue + value);
        }

        public void ZeroOut()
        {
            this.Change(0);
        }

        private void Change(long value)
        {
            int oldValue = this.currentValue;
            this.currentValue = this.Clamp(value);
            this.DeltaValue = this.currentValue - oldValue;

            this.OnValueChangedEvent.Invoke(this);
            if (this.currentValue == 0 && oldValue != 0)
            {
                this.OnZeroOutEvent.Invoke();
            }
            else if (oldValue == 0 && this.currentValue > 0)
            {
                this.OnRessurectEvent.Invoke();
            }
        }

        private int Clamp(long value)
        {
            return (int) System.Math.Max(this.MinValue, System.Math.Min(this.MaxValue, value));
        }

        public static bool operator >(Property property, int value) => property.CurrentValue > value;
        public static bool operator <(Property property, int value) => property.CurrentValue < value;
        public static bool operator >=(Property property, int value) => property.CurrentValue >= value;
        public static bool operator <=(Property property, int value) => property.CurrentValue <= value;
        public static bool operator ==(Property property, int value) => property.CurrentValue == value;
        public static bool operator !=(Property property, int value) => property.CurrentValue != value;

        public static explicit operator int(Property property) => property.CurrentValue;
    }
}
