// Stand-in for the Unity engine (not Unity): the global scene registry and the lifecycle messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scene
    {
        // Every live component, in creation order (the order of Start and Update).
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;

        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        // Calls a parameterless instance method found by name on a MonoBehaviour's type or its base types.
        internal static void Send(Behaviour target, string message)
        {
            if (!(target is MonoBehaviour))
            {
                return;
            }
            Type type = target.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, flags, null, Type.EmptyTypes, null);
                }
                messages[(type, message)] = method;
            }
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable state in line with its current active and enabled state.
        internal static void Refresh(Behaviour b)
        {
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                b.EngineAwake();
                Send(b, "Awake");
                active = b.gameObject.activeInHierarchy;
            }
            bool wanted = active && b.enabledField;
            if (wanted == b.live)
            {
                return;
            }
            b.live = wanted;
            if (wanted)
            {
                b.EngineEnable();
                Send(b, "OnEnable");
            }
            else
            {
                b.EngineDisable();
                Send(b, "OnDisable");
            }
        }

        // Refreshes every behaviour on root and its descendants (self first, then depth first).
        internal static void RefreshTree(GameObject root)
        {
            foreach (Behaviour b in root.GetComponentsInChildren<Behaviour>(true))
            {
                Refresh(b);
            }
        }
    }
}
