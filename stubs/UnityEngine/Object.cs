// Stand-in for the Unity engine, not the engine: written from what the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of all scene objects. A destroyed object compares equal to null; Instantiate clones
    /// a hierarchy and its serialised fields; Destroy takes effect at the end of the frame.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;
        private static readonly List<Object> pendingDestroys = new List<Object>();

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !pendingDestroys.Contains(obj)) pendingDestroys.Add(obj);
        }

        /// <summary>
        /// Carries out the destroys asked for during the frame, and those that OnDestroy asks for.
        /// </summary>
        internal static void destroyPending()
        {
            while (pendingDestroys.Count > 0)
            {
                Object obj = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                if (obj.destroyed) continue;
                if (obj is GameObject go)
                {
                    go.transform.reparent(null, true);
                    go.destroyTree();
                }
                else if (obj is Component c)
                {
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                    if (c is MonoBehaviour mb) mb.invoke("OnDestroy");
                }
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        /// <summary>
        /// Clones the whole hierarchy of a GameObject, or of a component's GameObject, and returns
        /// the clone of the original. With a parent, the local values are kept.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is Component component ? component.gameObject : original as GameObject;
            Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
            GameObject clone = cloneTree(source, clones);
            foreach (KeyValuePair<Object, Object> pair in clones)
            {
                if (pair.Key is Component from && !(from is Transform)) copySerialisedFields(from, pair.Value, clones);
            }
            if (parent != null)
            {
                clone.transform.reparent(parent, false);
            }
            else
            {
                clone.transform.position = source.transform.position;
            }
            clone.wakeTree();
            return (T)clones[original];
        }

        private static GameObject cloneTree(GameObject source, Dictionary<Object, Object> clones)
        {
            GameObject clone = new GameObject(source.name);
            clone.activeSelf = source.activeSelf;
            clone.transform.copyValues(source.transform);
            clones[source] = clone;
            clones[source.transform] = clone.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                clone.attach(copy);
                clones[c] = copy;
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                GameObject child = cloneTree(source.transform.GetChild(i).gameObject, clones);
                child.transform.reparent(clone.transform, false);
            }
            return clone;
        }

        /// <summary>
        /// Copies public fields of numbers, strings, enums, structs, object references and lists
        /// or arrays of those; references into the cloned hierarchy point at their clones.
        /// </summary>
        private static void copySerialisedFields(object from, object to, Dictionary<Object, Object> clones)
        {
            foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!serialised(field.FieldType)) continue;
                field.SetValue(to, copyValue(field.GetValue(from), field.FieldType, clones));
            }
        }

        private static bool serialised(Type t)
        {
            if (t.IsArray) return serialised(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return serialised(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t);
        }

        private static object copyValue(object value, Type t, Dictionary<Object, Object> clones)
        {
            if (value is Object obj) return clones.TryGetValue(obj, out Object clone) ? clone : obj;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(copyValue(array.GetValue(i), t.GetElementType(), clones), i);
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(copyValue(item, t.GetGenericArguments()[0], clones));
                return copy;
            }
            return value;
        }
    }
}
