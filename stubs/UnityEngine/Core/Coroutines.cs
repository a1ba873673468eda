// Stand-in for the Unity engine: coroutines, yield instructions and Invoke timers, written from the game's calls.
namespace UnityEngine
{
    using System.Collections;
    using System.Collections.Generic;

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Scheduler.Wait wait;
        internal double resumeAt;
        internal long stamp;
        internal Coroutine waitFor;
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>Runs the coroutines and Invoke calls at their places in Engine.Step.</summary>
    internal static class Scheduler
    {
        internal enum Wait { Frame, Seconds, Fixed, EndOfFrame, Routine }

        private class PendingInvoke
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double at;
            internal float rate;
            internal bool cancelled;
        }

        private static readonly List<Coroutine> running = new List<Coroutine>();
        private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static long fixedSteps;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, root = routine };
            coroutine.stack.Push(routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                coroutine.done = true;
                return coroutine;
            }
            running.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        /// <summary>Stops the owner's coroutines started with routine, or all of them.</summary>
        internal static void Stop(MonoBehaviour owner, IEnumerator routine, bool all)
        {
            foreach (Coroutine c in running)
            {
                if (ReferenceEquals(c.owner, owner) && (all || ReferenceEquals(c.root, routine)))
                {
                    c.done = true;
                }
            }
        }

        private static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (System.Exception exception)
                {
                    Engine.Log(exception);
                    c.done = true;
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    c.done |= c.stack.Count == 0;
                    continue;
                }
                if (c.done)
                {
                    return;
                }
                switch (top.Current)
                {
                    case IEnumerator nested:
                        c.stack.Push(nested);
                        continue;
                    case Coroutine other:
                        if (other.done)
                        {
                            continue;
                        }
                        c.wait = Wait.Routine;
                        c.waitFor = other;
                        return;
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
                    default:
                        c.wait = Wait.Frame;
                        c.stamp = Time.frameCount;
                        return;
                }
            }
        }

        /// <summary>Resumes the coroutines whose wait ends at this point of the frame
        /// (Frame: null, WaitForSeconds and other coroutines; Fixed; EndOfFrame).</summary>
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
                            || (c.wait == Wait.Seconds && c.stamp < Time.frameCount && Time.timeD >= c.resumeAt - 1e-5)
                            || (c.wait == Wait.Routine && c.waitFor.done);
                        break;
                }
                if (ready)
                {
                    Advance(c);
                }
            }
            running.RemoveAll(c => c.done);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new PendingInvoke { owner = owner, method = method, at = Time.timeD + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (PendingInvoke p in invokes)
            {
                if (ReferenceEquals(p.owner, owner) && (method == null || p.method == method))
                {
                    p.cancelled = true;
                }
            }
        }

        internal static void RunInvokes()
        {
            foreach (PendingInvoke p in invokes.ToArray())
            {
                if (!p.cancelled && !p.owner.destroyed && Time.timeD >= p.at - 1e-5)
                {
                    p.cancelled = p.rate <= 0f;
                    p.at += p.rate;
                    Engine.Send(p.owner, p.method);
                }
            }
            invokes.RemoveAll(p => p.cancelled || p.owner.destroyed);
        }

        internal static void Reset()
        {
            running.Clear();
            invokes.Clear();
            fixedSteps = 0;
        }
    }
}
