// Stand-in for the Unity engine, not the engine: written from what the scripts call.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A scene object with its components. Every object holds a RectTransform, as UI objects do.
    /// Awake runs once, when a component is first active in the hierarchy; OnEnable on each
    /// activation.
    /// </summary>
    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new RectTransform();
            attach(transform);
            all.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal void attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            attach(c);
            if (activeInHierarchy && c is MonoBehaviour mb) mb.wake();
            return c;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool wasActive = activeInHierarchy;
            // Deactivating calls no OnDisable in this stub, unlike Unity, which calls OnDisable on
            // each enabled behaviour that leaves the active hierarchy.
            activeSelf = value;
            if (!wasActive) wakeTree();
        }

        /// <summary>
        /// Wakes every behaviour of this subtree that is active in the hierarchy.
        /// </summary>
        internal void wakeTree()
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && activeInHierarchy) mb.wake();
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                if (activeInHierarchy) transform.GetChild(i).gameObject.wakeTree();
            }
        }

        internal void destroyTree()
        {
            destroyed = true;
            all.Remove(this);
            foreach (Component c in components.ToArray())
            {
                c.destroyed = true;
                // No OnDisable comes before OnDestroy here, unlike Unity, which disables an
                // active, enabled behaviour before destroying it.
                if (c is MonoBehaviour mb && mb.awoken) mb.invoke("OnDestroy");
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.destroyTree();
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found) return found;
            }
            return default(T);
        }

        public T GetComponentInParent<T>()
        {
            T[] found = GetComponentsInParent<T>(false);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                foreach (Component c in t.gameObject.components)
                {
                    if (c is T match) found.Add(match);
                }
            }
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            collect(found, includeInactive);
            return found.ToArray();
        }

        private void collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components)
            {
                if (c is T match) found.Add(match);
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.collect(found, includeInactive);
            }
        }
    }
}
