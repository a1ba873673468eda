// Stand-in for the Unity engine: coroutines, yield instructions and Invoke timers, written from the game's calls.
namespace UnityEngine
{
    using System.Collections;
    using System.Collections.Generic;

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public sealed class WaitForFixedUpdate
    {
    }

    /// <summary>Runs the coroutines and Invoke calls at their places in Engine.Step.</summary>
    internal static class Scheduler
    {
        internal enum Wait { Frame, Seconds, Fixed, EndOfFrame }

        private class Coroutine
        {
            internal MonoBehaviour owner;
            internal IEnumerator routine;
            internal bool done;
            internal Wait wait;
            internal double resumeAt;
            internal long stamp;
        }

        private class PendingInvoke
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double at;
        }

        private static readonly List<Coroutine> running = new List<Coroutine>();
        private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static long fixedSteps;

        internal static void Start(MonoBehaviour owner, IEnumerator routine)
        {
            // Unity logs an error when a coroutine is started on an inactive object; this stub
            // returns silently and the routine never runs.
            if (!owner.gameObject.activeInHierarchy)
            {
                return;
            }
            var coroutine = new Coroutine { owner = owner, routine = routine };
            running.Add(coroutine);
            Advance(coroutine);
        }

        /// <summary>Stops the owner's coroutines started with routine, or all of them.</summary>
        internal static void Stop(MonoBehaviour owner, IEnumerator routine, bool all)
        {
            foreach (Coroutine c in running)
            {
                if (ReferenceEquals(c.owner, owner) && (all || ReferenceEquals(c.routine, routine)))
                {
                    c.done = true;
                }
            }
        }

        private static void Advance(Coroutine c)
        {
            bool moved;
            try
            {
                moved = c.routine.MoveNext();
            }
            catch (System.Exception exception)
            {
                Engine.Log(exception);
                c.done = true;
                return;
            }
            if (!moved)
            {
                c.done = true;
                return;
            }
            switch (c.routine.Current)
            {
                case WaitForSeconds seconds:
                    c.wait = Wait.Seconds;
                    c.resumeAt = Time.timeD + seconds.seconds;
                    c.stamp = Time.frameCount;
                    return;
                case WaitForFixedUpdate _:
                    c.wait = Wait.Fixed;
                    c.stamp = fixedSteps;
                    return;
                case WaitForEndOfFrame _:
                    c.wait = Wait.EndOfFrame;
                    return;
                // Any other yielded value waits one frame here, a nested coroutine too, while
                // Unity waits until a yielded nested coroutine has finished.
                default:
                    c.wait = Wait.Frame;
                    c.stamp = Time.frameCount;
                    return;
            }
        }

        /// <summary>Resumes the coroutines whose wait ends at this point of the frame
        /// (Frame: null and WaitForSeconds; Fixed; EndOfFrame).</summary>
        internal static void Resume(Wait point)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done)
                {
                    continue;
                }
                bool ready;
                switch (point)
                {
                    case Wait.Fixed:
                        ready = c.wait == Wait.Fixed && c.stamp < fixedSteps;
                        break;
                    case Wait.EndOfFrame:
                        ready = c.wait == Wait.EndOfFrame;
                        break;
                    default:
                        ready = (c.wait == Wait.Frame && c.stamp < Time.frameCount)
                            || (c.wait == Wait.Seconds && c.stamp < Time.frameCount && Time.timeD >= c.resumeAt - 1e-5);
                        break;
                }
                if (ready)
                {
                    Advance(c);
                }
            }
            running.RemoveAll(c => c.done);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new PendingInvoke { owner = owner, method = method, at = Time.timeD + time });
        }

        /// <summary>Calls the due Invoke calls; those of destroyed objects are dropped.</summary>
        internal static void RunInvokes()
        {
            foreach (PendingInvoke p in invokes.ToArray())
            {
                if (!p.owner.destroyed && Time.timeD >= p.at - 1e-5)
                {
                    invokes.Remove(p);
                    Engine.Send(p.owner, p.method);
                }
            }
            invokes.RemoveAll(p => p.owner.destroyed);
        }

        internal static void Reset()
        {
            running.Clear();
            invokes.Clear();
            fixedSteps = 0;
        }
    }
}
