// Stand-in for the Unity engine: Instantiate, a deep copy of an object tree as the engine's serialization makes it,
// written from the game's calls.
namespace UnityEngine
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    internal static class Cloner
    {
        /// <summary>Copies original's whole game object tree ("name(Clone)"); the copy then gets Awake/OnEnable
        /// (if active). A component original returns the matching component of the copy.</summary>
        internal static T Instantiate<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component) (Object) original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Engine.Build(() =>
            {
                var pairs = new List<KeyValuePair<Component, Component>>();
                GameObject copy = CopyTree(source, map, pairs);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Component, Component> pair in pairs)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
                if (parent != null)
                {
                    copy.transform.SetParent(parent, false);
                }
                else
                {
                    copy.transform.position = placed ? position : source.transform.position;
                    copy.transform.rotation = placed ? rotation : source.transform.rotation;
                }
            });
            return (T) map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.activeSelfField = source.activeSelfField;
            map[source] = copy;
            foreach (Component component in source.components)
            {
                Component twin = component.GetType() == typeof(Transform) ? copy.transform : copy.AddComponent(component.GetType());
                if (component is Transform transform)
                {
                    ((Transform) twin).CopyLocal(transform);
                }
                map[component] = twin;
                pairs.Add(new KeyValuePair<Component, Component>(component, twin));
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, map, pairs).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static bool IsEngineType(Type type)
        {
            return type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)
                || type == typeof(Transform) || type == typeof(RectTransform);
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && !IsEngineType(t) && t != typeof(object); t = t.BaseType)
            {
                // Every instance field is taken, private and [NonSerialized] ones included;
                // Unity's serializer copies only public or [SerializeField] fields, and the
                // clone's other fields keep the values its initializers give.
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return field;
                }
            }
        }

        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour behaviour)
            {
                ((Behaviour) to).enabledField = behaviour.enabledField;
            }
            foreach (FieldInfo field in Fields(from.GetType()))
            {
                field.SetValue(to, Copy(field.GetValue(from), field.GetValue(to), map));
            }
        }

        /// <summary>A field value for the copy: objects of the copied tree become their copies, other engine objects
        /// stay; lists, arrays and [Serializable] game objects are copied; delegates aimed at the copied tree are
        /// re-aimed; other reference objects keep the copy's own initial value, or are shared if it has none.</summary>
        private static object Copy(object value, object fresh, Dictionary<object, object> map)
        {
            // A null field stays null here, also for a [Serializable] class; Unity's serializer
            // fills such a field with a new instance.
            if (value == null)
            {
                return null;
            }
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            Type type = value.GetType();
            if (type.IsValueType || value is string || value is Object)
            {
                return value;
            }
            // Delegates are carried over and re-aimed here; Unity does not serialize C# delegate
            // fields, so the clone keeps its own initial value.
            if (value is Delegate d)
            {
                Delegate result = null;
                foreach (Delegate part in d.GetInvocationList())
                {
                    result = Delegate.Combine(result, part.Target != null && map.TryGetValue(part.Target, out object target)
                        ? Delegate.CreateDelegate(part.GetType(), target, part.Method)
                        : part);
                }
                return result;
            }
            if (value is Array array)
            {
                var newArray = (Array) array.Clone();
                map[value] = newArray;
                for (int i = 0; array.Rank == 1 && i < array.Length; i++)
                {
                    newArray.SetValue(Copy(array.GetValue(i), null, map), i);
                }
                return newArray;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList) Activator.CreateInstance(type);
                map[value] = list;
                foreach (object item in (IList) value)
                {
                    list.Add(Copy(item, null, map));
                }
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Namespace?.StartsWith("System") != true)
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                foreach (FieldInfo field in Fields(type))
                {
                    field.SetValue(copy, Copy(field.GetValue(value), null, map));
                }
                return copy;
            }
            // Unity leaves unserialized types such as Dictionary at the clone's initial value, or
            // null when there is none, where this stub shares the original's object.
            return fresh ?? value;
        }
    }
}
