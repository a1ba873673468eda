// Stand-in for the Unity engine: UnityEngine.Events (UnityAction delegates and UnityEvent lists of listeners, and the
// editor's UnityEventTools that stores a call with the object),
// written from the game's calls. Listeners live in a [Serializable] list, so Instantiate copies and re-binds them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        private List<UnityAction> listeners = new List<UnityAction>();

        /// <summary>The calls stored with the object, as the editor wires them: RemoveAllListeners keeps them.</summary>
        private List<UnityAction> persistentListeners = new List<UnityAction>();

        internal void AddPersistentListener(UnityAction call)
        {
            persistentListeners.Add(call);
        }

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        /// <summary>Removes every registration of the call.</summary>
        public void RemoveListener(UnityAction call)
        {
            listeners.RemoveAll(listener => listener == call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        /// <summary>Calls the listeners registered when the call starts, in the order they were added; a listener
        /// whose target object has been destroyed is skipped.</summary>
        public void Invoke()
        {
            foreach (UnityAction listener in persistentListeners.Concat(listeners).ToArray())
            {
                if (!(listener.Target is Object target) || target != null)
                {
                    listener();
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        private List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        /// <summary>Removes every registration of the call.</summary>
        public void RemoveListener(UnityAction<T0> call)
        {
            listeners.RemoveAll(listener => listener == call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        /// <summary>Calls the listeners registered when the call starts, in the order they were added; a listener
        /// whose target object has been destroyed is skipped.</summary>
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in listeners.ToArray())
            {
                if (!(listener.Target is Object target) || target != null)
                {
                    listener(arg0);
                }
            }
        }
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    /// <summary>What the inspector does when a call is wired to an event; the host that builds the scenes uses it.</summary>
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            unityEvent.AddPersistentListener(call);
        }
    }
}
