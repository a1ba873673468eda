// Stand-in for the Unity engine: GameObject (components, activation, tags, SendMessage), written from the game's calls.
namespace UnityEngine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab, dontDestroyOnLoad, activeSelfField = true;

        public GameObject(string name)
        {
            this.name = name;
            Engine.Register(this);
            this.transform = new Transform();
            this.Attach(this.transform);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool activeSelf
        {
            get { return this.activeSelfField; }
        }

        public bool activeInHierarchy
        {
            get { return this.activeSelfField && (this.transform.parentField == null || this.transform.parentField.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (this.activeSelfField != value)
            {
                this.activeSelfField = value;
                Engine.RefreshTree(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T) this.AddComponent(typeof(T));
        }

        /// <summary>Adds a component (Awake/OnEnable at once when active, unless inside Engine.Build), after the
        /// ones its [RequireComponent] names if missing. Adding a RectTransform replaces the Transform, as a UI object has one.</summary>
        public Component AddComponent(Type type)
        {
            // Only m_Type0 is read, so a second or third type named in one [RequireComponent] is
            // not added here; Unity adds every missing type the attribute names, up to three.
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!this.components.Exists(c => !c.destroyed && require.m_Type0.IsInstanceOfType(c)))
                {
                    this.AddComponent(require.m_Type0);
                }
            }
            var component = (Component) Activator.CreateInstance(type, true);
            if (component is Transform newTransform)
            {
                Transform old = this.transform;
                newTransform.TakeOver(old);
                newTransform.gameObject = this;
                this.components[this.components.IndexOf(old)] = newTransform;
                Engine.Components[Engine.Components.IndexOf(old)] = newTransform;
                old.destroyed = true;
                this.transform = newTransform;
                return newTransform;
            }
            this.Attach(component);
            return component;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            this.components.Add(component);
            Engine.Register(component);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in this.components)
            {
                if (!component.destroyed && component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return this.GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return this.Tree(includeInactive).SelectMany(g => g.components.Where(c => !c.destroyed).OfType<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = this.transform; t != null; t = t.parentField)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>Calls the named method (any access, no parameter or one taking value) on every script of the object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in this.components.ToArray())
            {
                if (!component.destroyed && component is MonoBehaviour)
                {
                    Engine.Send(component, methodName, value);
                }
            }
        }

        /// <summary>This object and its descendants, depth first; inactive ones skipped unless asked for.</summary>
        internal IEnumerable<GameObject> Tree(bool includeInactive = true)
        {
            if (!includeInactive && !this.activeInHierarchy)
            {
                yield break;
            }
            yield return this;
            foreach (Transform child in this.transform.children.ToArray())
            {
                foreach (GameObject descendant in child.gameObject.Tree(includeInactive))
                {
                    yield return descendant;
                }
            }
        }
    }
}
