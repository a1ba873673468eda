// Stand-in for the game's RichUnity utility plug-in: Assets.Plugins.RichUnity.Timers (written from the game's calls).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace Assets.Plugins.RichUnity.Timers
{
    /// <summary>
    /// Counts down TimeLimit seconds (the owner feeds Update with the frame time) and then raises EndedEvent;
    /// a looped timer starts over after each end.
    /// </summary>
    [Serializable]
    public class UnityEventTimer
    {
        public float TimeLimit;
        public bool Looped;
        public UnityEvent EndedEvent = new UnityEvent();

        private float elapsed;

        public bool TimerOn { get; private set; }

        public float RemainingTime
        {
            get { return this.TimeLimit - this.elapsed; }
        }

        /// <summary>Starts counting from zero.</summary>
        public void Start()
        {
            this.elapsed = 0f;
            this.TimerOn = true;
        }

        /// <summary>Stops counting and keeps the time counted so far.</summary>
        public void Pause()
        {
            this.TimerOn = false;
        }

        /// <summary>Goes on counting from the time counted so far.</summary>
        public void Resume()
        {
            this.TimerOn = true;
        }

        /// <summary>Stops the timer without raising EndedEvent.</summary>
        public void EndNoEvent()
        {
            this.TimerOn = false;
            this.elapsed = 0f;
        }

        public void Update(float deltaTime)
        {
            if (!this.TimerOn)
            {
                return;
            }

            this.elapsed += deltaTime;
            if (this.elapsed >= this.TimeLimit)
            {
                // The state is settled before the listeners run, so they may restart the timer or change TimeLimit.
                if (this.Looped)
                {
                    this.elapsed = 0f;
                }
                else
                {
                    this.elapsed = this.TimeLimit;
                    this.TimerOn = false;
                }
                this.EndedEvent.Invoke();
            }
        }
    }

    /// <summary>
    /// Named UnityEventTimers that are updated together.
    /// </summary>
    public class UnityEventTimersBundle<T>
    {
        private readonly Dictionary<T, UnityEventTimer> timers = new Dictionary<T, UnityEventTimer>();

        /// <summary>Timers stopped by PauseAll (and not paused or resumed one by one since), for ResumeAll.</summary>
        private readonly HashSet<T> pausedByAll = new HashSet<T>();

        public UnityEventTimer this[T key]
        {
            get { return this.timers[key]; }
        }

        /// <summary>
        /// Makes (or replaces) the timer named key: it ends every timeLimit seconds when looped, else once; it
        /// starts counting at once when start is true; action (may be null) is called at each end.
        /// </summary>
        public void InstantiateTimer(T key, bool looped, float timeLimit, bool start, UnityAction action)
        {
            var timer = new UnityEventTimer { TimeLimit = timeLimit, Looped = looped };
            if (action != null)
            {
                timer.EndedEvent.AddListener(action);
            }
            this.timers[key] = timer;
            this.pausedByAll.Remove(key);

            if (start)
            {
                timer.Start();
            }
        }

        public void PauseTimer(T key)
        {
            this.timers[key].Pause();
            this.pausedByAll.Remove(key);
        }

        /// <summary>Sets the timer counting again: from zero when fromStart is true, else from where it was paused.</summary>
        public void ResumeTimer(T key, bool fromStart)
        {
            UnityEventTimer timer = this.timers[key];
            if (fromStart)
            {
                timer.Start();
            }
            else
            {
                timer.Resume();
            }
            this.pausedByAll.Remove(key);
        }

        /// <summary>Pauses every running timer.</summary>
        public void PauseAll()
        {
            foreach (KeyValuePair<T, UnityEventTimer> pair in this.timers)
            {
                if (pair.Value.TimerOn)
                {
                    pair.Value.Pause();
                    this.pausedByAll.Add(pair.Key);
                }
            }
        }

        /// <summary>Resumes the timers that PauseAll paused; timers that were not running then stay stopped.</summary>
        public void ResumeAll()
        {
            foreach (T key in this.pausedByAll)
            {
                this.timers[key].Resume();
            }
            this.pausedByAll.Clear();
        }

        public void RemoveAll()
        {
            this.timers.Clear();
            this.pausedByAll.Clear();
        }

        /// <summary>Advances every timer; a timer's action may add, replace or remove timers meanwhile.</summary>
        public void UpdateTimers(float deltaTime)
        {
            foreach (T key in this.timers.Keys.ToArray())
            {
                if (this.timers.TryGetValue(key, out UnityEventTimer timer))
                {
                    timer.Update(deltaTime);
                }
            }
        }
    }

    /// <summary>
    /// A countdown of TimeLimit seconds fed by its owner's Update; Time goes on past the limit on the frame it
    /// ends, and AddTime moves it (a negative amount gives extra time).
    /// </summary>
    [Serializable]
    public class LimitedTimer
    {
        public float TimeLimit;

        /// <summary>Seconds counted since Start.</summary>
        public float Time { get; private set; }

        public bool TimerOn { get; private set; }

        public float RemainingTime
        {
            get { return this.TimeLimit - this.Time; }
        }

        /// <summary>Remaining time as "mm:ss", whole seconds rounded up, never below "00:00".</summary>
        public string RemainingTimeMMSS
        {
            get
            {
                int seconds = (int) System.Math.Ceiling(System.Math.Max(0f, this.RemainingTime));
                return (seconds / 60).ToString("D2") + ":" + (seconds % 60).ToString("D2");
            }
        }

        public void Start()
        {
            this.Time = 0f;
            this.TimerOn = true;
        }

        public void Update(float deltaTime)
        {
            if (!this.TimerOn)
            {
                return;
            }

            this.Time += deltaTime;
            if (this.Time >= this.TimeLimit)
            {
                this.TimerOn = false;
            }
        }

        public void AddTime(float time)
        {
            this.Time += time;
        }
    }
}
