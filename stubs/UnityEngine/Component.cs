// Stand-in for the Unity engine (not Unity): Component, Behaviour and MonoBehaviour.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;

        public Transform transform => go.transform;

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public T GetComponent<T>() => go.GetComponent<T>();

        public T[] GetComponents<T>() => go.GetComponents<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);

        /// <summary>
        /// This walk also matches components on inactive GameObjects; Unity's parameterless
        /// GetComponentInParent skips them.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        internal bool awoken;
        internal bool live; // OnEnable sent and no OnDisable since

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value)
                {
                    return;
                }
                enabledField = value;
                if (go != null)
                {
                    Scene.Refresh(this);
                }
            }
        }

        // Hooks for the stand-in's own behaviours, run just before the Awake/OnEnable/OnDisable messages.
        internal virtual void EngineAwake()
        {
        }

        internal virtual void EngineEnable()
        {
        }

        internal virtual void EngineDisable()
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// The routine is not bound to this behaviour here, so deactivating its GameObject does not
        /// stop it, as it would in Unity.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(routine);
    }
}
