// Stand-in for the Unity engine (not Unity): GameObject, a named, activatable list of components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        private Transform tf;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            if (withTransform)
            {
                Attach(new Transform());
            }
        }

        public Transform transform => tf;

        public GameObject gameObject => this;

        /// <summary>
        /// Any int is kept here, whereas Unity only accepts layers 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (tf.parent == null || tf.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            Scene.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in required.types)
                {
                    if (needed != null && GetComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            if (typeof(Transform).IsAssignableFrom(type) && type.IsInstanceOfType(tf))
            {
                return tf;
            }
            Component made = (Component)Activator.CreateInstance(type, true);
            if (made is Transform replacement)
            {
                // A RectTransform takes the plain Transform's place, parent, children and index.
                components[components.IndexOf(tf)] = replacement;
                Scene.components.Remove(tf);
                tf.MoveLinksTo(replacement);
                replacement.go = this;
                tf = replacement;
                Scene.components.Add(replacement);
                return replacement;
            }
            Attach(made);
            if (made is Behaviour behaviour)
            {
                Scene.Refresh(behaviour);
            }
            return made;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is Transform t)
            {
                tf = t;
            }
            Scene.components.Add(c);
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            Collect(found, true, false);
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive, true);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive, bool descend)
        {
            if (includeInactive || activeInHierarchy)
            {
                foreach (Component c in components)
                {
                    if (c is T match)
                    {
                        found.Add(match);
                    }
                }
            }
            if (descend)
            {
                foreach (Transform child in tf.children)
                {
                    child.gameObject.Collect(found, includeInactive, true);
                }
            }
        }
    }
}
