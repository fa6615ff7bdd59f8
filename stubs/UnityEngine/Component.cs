// Stand-in for the Unity engine, not the engine: written from what the scripts call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A part of a GameObject.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// A component that can be switched off; a switched-off behaviour gets no Update.
    /// </summary>
    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// A script. Its Awake, OnEnable, Update and OnDestroy, public or not, are called by name as
    /// the engine does.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal void wake()
        {
            if (!awoken)
            {
                awoken = true;
                invoke("Awake");
            }
            if (enabled && gameObject.activeInHierarchy) invoke("OnEnable");
        }

        internal void invoke(string methodName)
        {
            if (!methods.TryGetValue((GetType(), methodName), out MethodInfo method))
            {
                for (Type t = GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(GetType(), methodName)] = method;
            }
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    /// <summary>
    /// The host's part: one frame calls Update on each active, enabled behaviour, then ends the
    /// frame's mouse presses and carries out pending destroys. (The stand-in's own name.)
    /// </summary>
    public static class Frame
    {
        public static void step()
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.enabled && mb.awoken && go.activeInHierarchy) mb.invoke("Update");
                }
            }
            Input.endFrame();
            Object.destroyPending();
        }
    }
}
