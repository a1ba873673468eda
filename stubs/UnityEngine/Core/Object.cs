// Stand-in for the Unity engine: UnityEngine.Object (names, "destroyed is null", Destroy, Instantiate, Find),
// written from the game's calls.
namespace UnityEngine
{
    using System.Linq;

    public class Object
    {
        private string objectName;

        // destroyed: gone for good (compares equal to null); dying: its OnDisable/OnDestroy are running;
        // doomed: Destroy(obj) was called and the object goes at the end of the frame.
        internal bool destroyed, dying, doomed;

        public virtual string name
        {
            get { return this.objectName; }
            set { this.objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public override string ToString()
        {
            return this.name + " (" + this.GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            target.dontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Cloner.Instantiate(original, null, false, default(Vector3), default(Quaternion));
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Cloner.Instantiate(original, parent, false, default(Vector3), default(Quaternion));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Cloner.Instantiate(original, null, true, position, rotation);
        }

        /// <summary>Live, active objects of the type (components of active game objects); never prefabs.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            if (typeof(T) == typeof(GameObject))
            {
                return Engine.Objects.Where(g => !g.destroyed && !g.isPrefab && g.activeInHierarchy).Cast<T>().ToArray();
            }
            return Engine.Components
                .Where(c => !c.destroyed && !c.gameObject.isPrefab && c.gameObject.activeInHierarchy)
                .OfType<T>().ToArray();
        }
    }
}
