// Stand-in for the Unity engine (not Unity): the Object base class, with FindObjectOfType and Instantiate.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>
        /// Only a null reference is false here, whereas Unity also treats destroyed objects as
        /// false.
        /// </summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null);

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component c in Scene.components)
            {
                if (c is T found && c.gameObject.activeInHierarchy)
                {
                    return found;
                }
            }
            return null;
        }

        // Deep-copies the GameObject of original (a GameObject or a Component) under parent.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from)
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            copy.transform.Link(parent);
            Scene.RefreshTree(copy);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            // The copy keeps the source's name, without the "(Clone)" that Unity appends to the
            // root copy.
            GameObject go = new GameObject(source.name, false);
            go.layer = source.layer;
            go.active = source.activeSelf;
            map[source] = go;
            foreach (Component c in source.components)
            {
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b)
                {
                    ((Behaviour)made).enabledField = b.enabledField;
                }
                go.Attach(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, map).transform.Link(go.transform);
            }
            return go;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (!(f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) && !f.IsDefined(typeof(SerializeField), false))
                    {
                        continue;
                    }
                    // Values are copied shallowly, so a serialized list or class instance is
                    // shared by the original and the copy, whereas Unity's serialization gives the
                    // copy its own.
                    object value = f.GetValue(from);
                    if ((value is GameObject || value is Component) && map.TryGetValue((Object)value, out Object mapped))
                    {
                        value = mapped;
                    }
                    else if (value is UnityEventBase)
                    {
                        value = Activator.CreateInstance(value.GetType());
                    }
                    f.SetValue(to, value);
                }
            }
        }
    }
}
