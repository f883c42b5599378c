// Stand-in for the Unity engine (not Unity): Transform (the parent/child tree) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentLink;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentLink; }
            set { SetParent(value); }
        }

        public int childCount => children.Count;

        public void SetParent(Transform parent) => SetParent(parent, true);

        /// <summary>
        /// worldPositionStays is ignored, because this stub keeps no positions.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentLink)
            {
                return;
            }
            Link(parent);
            Scene.RefreshTree(gameObject);
        }

        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException, whereas Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        // Moves this transform under parent without sending any messages.
        internal void Link(Transform parent)
        {
            if (parentLink != null)
            {
                parentLink.children.Remove(this);
            }
            parentLink = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
        }

        internal void MoveLinksTo(Transform replacement)
        {
            replacement.parentLink = parentLink;
            if (parentLink != null)
            {
                parentLink.children[parentLink.children.IndexOf(this)] = replacement;
            }
            foreach (Transform child in children)
            {
                child.parentLink = replacement;
            }
            replacement.children.AddRange(children);
            children.Clear();
            parentLink = null;
        }
    }

    public class RectTransform : Transform
    {
        [SerializeField]
        private Vector2 size;

        public Vector2 sizeDelta
        {
            get { return size; }
            set { size = value; }
        }
    }
}
