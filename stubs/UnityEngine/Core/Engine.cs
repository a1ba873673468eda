// Stand-in for the Unity engine: the headless player loop (messages, frame steps, destruction, scene objects)
// and the host API (Engine.Build / Prefab / Step / Run / Reset), written from the game's calls.
namespace UnityEngine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using UnityEngine.SceneManagement;

    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Component> Components = new List<Component>();
        private static readonly List<Component> deferred = new List<Component>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static int buildDepth, prefabDepth;
        private static double fixedTime;

        /// <summary>Runs build with Awake/OnEnable held back; then they run for every created active component,
        /// in creation order (what a scene load does).</summary>
        public static void Build(Action build)
        {
            buildDepth++;
            try
            {
                build();
            }
            finally
            {
                buildDepth--;
            }
            if (buildDepth == 0)
            {
                Component[] created = deferred.ToArray();
                deferred.Clear();
                foreach (Component component in created)
                {
                    component.deferred = false;
                }
                foreach (Component component in created)
                {
                    Refresh(component);
                }
            }
        }

        /// <summary>Builds an asset: its components get no messages, scene loads keep it, FindObjectsOfType
        /// does not see it; Instantiate makes live copies.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            prefabDepth++;
            try
            {
                return build();
            }
            finally
            {
                prefabDepth--;
            }
        }

        /// <summary>One frame: time, input, Start, FixedUpdate (one per fixed step due), Update, coroutines,
        /// Invoke calls, LateUpdate, end-of-frame coroutines, destruction, then a requested scene load.</summary>
        public static void Step(float deltaTime)
        {
            Time.BeginFrame(deltaTime);
            Input.BeginFrame();
            RunStarts();
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-6)
            {
                fixedTime -= Time.fixedDeltaTime;
                float frameDelta = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Scheduler.fixedSteps++;
                Call("FixedUpdate");
                Scheduler.Resume(Scheduler.Wait.Fixed);
                Time.deltaTime = frameDelta;
            }
            RunStarts();
            Call("Update");
            Scheduler.Resume(Scheduler.Wait.Frame);
            Scheduler.RunInvokes();
            Call("LateUpdate");
            Scheduler.Resume(Scheduler.Wait.EndOfFrame);
            RunDestroys();
            Objects.RemoveAll(g => g.destroyed);
            Components.RemoveAll(c => c.destroyed);
            SceneManager.LoadPending();
        }

        public static void Run(float seconds, float deltaTime)
        {
            int steps = (int) Math.Ceiling(seconds / deltaTime - 1e-4);
            for (int i = 0; i < steps; i++)
            {
                Step(deltaTime);
            }
        }

        /// <summary>Destroys every object (DontDestroyOnLoad ones and prefabs too) without sending messages,
        /// and resets time, input, scene state and Application's recorded calls; scene builders are kept.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects)
            {
                go.destroyed = true;
            }
            foreach (Component component in Components)
            {
                component.destroyed = true;
            }
            Objects.Clear();
            Components.Clear();
            deferred.Clear();
            destroyQueue.Clear();
            buildDepth = prefabDepth = 0;
            fixedTime = 0;
            Scheduler.Reset();
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            Application.Reset();
            Errors.Clear();
        }

        internal static void Register(GameObject go)
        {
            go.isPrefab = prefabDepth > 0;
            Objects.Add(go);
        }

        internal static void Register(Component component)
        {
            Components.Add(component);
            if (component.gameObject.isPrefab)
            {
                return;
            }
            if (buildDepth > 0)
            {
                component.deferred = true;
                deferred.Add(component);
            }
            else
            {
                Refresh(component);
            }
        }

        /// <summary>Brings a component's messages in line with its state: Awake once when its object is active,
        /// then OnEnable / OnDisable as it becomes active and enabled or stops being so.</summary>
        internal static void Refresh(Component c)
        {
            if (c.destroyed || c.dying || c.deferred || c.gameObject.isPrefab)
            {
                return;
            }
            bool active = c.gameObject.activeInHierarchy;
            if (active && !c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
                active = !c.destroyed && !c.dying && c.gameObject.activeInHierarchy;
            }
            bool on = active && (!(c is Behaviour b) || b.enabledField);
            if (on != c.onEnabled)
            {
                c.onEnabled = on;
                Send(c, on ? "OnEnable" : "OnDisable");
            }
            if (!active && c is MonoBehaviour mb)
            {
                Scheduler.Stop(mb, null, true);
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (GameObject g in go.Tree().ToArray())
            {
                foreach (Component component in g.components.ToArray())
                {
                    Refresh(component);
                }
            }
        }

        /// <summary>Finds a message method by name on the type or its bases (any access, at most one parameter).</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                methods[(type, name)] = method;
            }
            return method;
        }

        /// <summary>What scripts threw during messages and coroutines: logged and kept here, and the frame goes
        /// on with the next script, as the player does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static void Log(Exception exception)
        {
            Errors.Add(exception);
            Console.Error.WriteLine(exception);
        }

        /// <summary>Calls the named method on the component if it has one; an exception is logged.</summary>
        internal static void Send(Component c, string name, object value = null)
        {
            MethodInfo method = FindMethod(c.GetType(), name);
            if (method == null)
            {
                return;
            }
            object[] args = method.GetParameters().Length == 1 ? new[] { value } : null;
            try
            {
                method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception exception)
            {
                Log(exception);
            }
        }

        private static void RunStarts()
        {
            foreach (Component c in Components.ToArray())
            {
                if (!c.started && c.onEnabled && !c.destroyed && !Doomed(c))
                {
                    c.started = true;
                    Send(c, "Start");
                }
            }
        }

        private static bool Doomed(Component c)
        {
            if (c.doomed)
            {
                return true;
            }
            for (Transform t = c.transform; t != null; t = t.parentField)
            {
                if (t.gameObject.doomed)
                {
                    return true;
                }
            }
            return false;
        }

        private static void Call(string message)
        {
            foreach (Component c in Components.ToArray())
            {
                if (c.started && c.onEnabled && !c.destroyed && FindMethod(c.GetType(), message) != null)
                {
                    Send(c, message);
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            obj.doomed = true;
            destroyQueue.Add(obj);
        }

        private static void RunDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        /// <summary>Destroys at once: OnDisable, then OnDestroy (for components that were awake), then gone.
        /// A game object takes its components and children with it.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj == null || obj.dying || obj is Transform)
            {
                return;
            }
            GameObject go = obj as GameObject;
            GameObject[] objects = go != null ? go.Tree().ToArray() : new GameObject[0];
            Component[] doomed = go != null ? objects.SelectMany(g => g.components).ToArray() : new[] { (Component) obj };
            foreach (Object o in objects.Concat<Object>(doomed))
            {
                o.dying = true;
            }
            foreach (Component c in doomed.Where(c => c.onEnabled))
            {
                c.onEnabled = false;
                Send(c, "OnDisable");
            }
            foreach (Component c in doomed)
            {
                if (c is MonoBehaviour mb)
                {
                    Scheduler.Stop(mb, null, true);
                }
                if (c.awoken)
                {
                    Send(c, "OnDestroy");
                }
            }
            foreach (Object o in objects.Concat<Object>(doomed))
            {
                o.destroyed = true;
            }
            if (go != null)
            {
                go.transform.parentField?.children.Remove(go.transform);
            }
            else
            {
                doomed[0].gameObject.components.Remove(doomed[0]);
            }
        }

        /// <summary>Destroys every live root object that DontDestroyOnLoad does not keep (scene change).</summary>
        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in Objects.ToArray())
            {
                if (!go.destroyed && !go.isPrefab && !go.dontDestroyOnLoad && go.transform.parentField == null)
                {
                    DestroyNow(go);
                }
            }
        }
    }
}
