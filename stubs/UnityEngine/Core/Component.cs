// Stand-in for the Unity engine: Component and Behaviour (enabled, OnEnable/OnDisable), written from the game's calls.
namespace UnityEngine
{
    public class Component : Object
    {
        // awoken: Awake ran; onEnabled: OnEnable ran without a matching OnDisable; started: Start ran;
        // deferred: created inside Engine.Build, messages wait for its end.
        internal bool awoken, onEnabled, started, deferred;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return this.gameObject.transform; }
        }

        public override string name
        {
            get { return this.gameObject.name; }
            set { this.gameObject.name = value; }
        }

        public string tag
        {
            get { return this.gameObject.tag; }
            set { this.gameObject.tag = value; }
        }

        /// <summary>
        /// Any string is compared as it stands here, so a tag that is not defined just gives false,
        /// while Unity reports an error for an undefined tag.
        /// </summary>
        public bool CompareTag(string tag)
        {
            return this.gameObject.tag == tag;
        }

        public T GetComponent<T>()
        {
            return this.gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return this.gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return this.gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return this.gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        public bool enabled
        {
            get { return this.enabledField; }
            set
            {
                if (this.enabledField != value)
                {
                    this.enabledField = value;
                    Engine.Refresh(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return this.enabledField && this.gameObject.activeInHierarchy; }
        }
    }
}
