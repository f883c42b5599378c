using UnityEngine;
using System;

namespace FENRIREX
{
    /// <summary>
    /// A collection of useful self-explanatory Extension methods
    /// </summary>
    internal static class Extensions
    {
        #region GameObject

        /// <summary>
        /// Sets the layer of a gameobject and all of it's children
        /// </summary>
        /// <param name="go">GameObject to set the layer on</param>
        /// <param name="layerNumber">Number of the layer to be set on</param>
        internal static void SetLayer(this GameObject go, int layerNumber)
        {
            if (go == null) { return; }
            foreach (Transform trans in go.GetComponentsInChildren<Transform>(true))
            {
                trans.gameObject.layer = layerNumber;
            }
        }

        /// <summary>
        /// Recursively sets layer of target gameObject and all if its children.
        /// </summary>
        /// <param name="targetObject">GameObject to set layer on</param>
        /// <param name="layer">Layer number to set</param>
        internal static void SetLayerRecursively(this GameObject targetObject, int layer)
        {
            if (targetObject == null) { return; }
            targetObject.gameObject.layer = layer;
            foreach (Transform child in targetObject.transform)
            {
                SetLayerRecursively(child.gameObject, layer);
            }
        }

        /// <summary>
        /// Finds the child gameObject with a given name. Returns null if no child was found with the given name.
        /// </summary>
        /// <param name="go">GameObject to search in</param>
        /// <param name="childName"></param>
        /// <returns>Child gameObject found by name</returns>
        internal static GameObject FindChildWithName(this GameObject go, string childName)
        {
            return FindChildWithName(go.transform, childName);
        }

        /// <summary>
        /// Finds the child component with the given type that is on a gameObject with the given child name. Returns null if no child was found.
        /// </summary>
        /// <typeparam name="T">Type of component to match</typeparam>
        /// <param name="go">GameObject to search in</param>
        /// <param name="childName"></param>
        /// <returns>Child type component found by name</returns>
        internal static T FindChildWithName<T>(this GameObject go, string childName) where T : Component
        {
            return FindChildWithName<T>(go.transform, childName);
        }

        /// <summary>
        /// Recursive method used by the other two variations.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="childName"></param>
        /// <returns>Child gameObject found by name</returns>
        private static GameObject FindChildWithName(Transform parent, string childName)
        {
            if (parent == null) { return null; }
            foreach (Transform child in parent)
            {
                if (child.name == childName)
                {
                    return child.gameObject;
                }
                GameObject tempResult = FindChildWithName(child, childName);
                if (tempResult != null)
                {
                    return tempResult;
                }
            }
            return null;
        }
        /// <summary>
        /// Recursive method used by the other two variations.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="childName"></param>
        /// <returns>Child type component found by name</returns>
        private static T FindChildWithName<T>(Transform parent, string childName) where T : Component
        {
            if (parent == null) { return null; }
            foreach (Transform child in parent)
            {
                if (child.name == childName)
                {
                    T component = child.GetComponent<T>();
                    if (component != null)
                    {
                        return component;
                    }
                }
                T tempResult = FindChildWithName<T>(child, childName);
                if (tempResult != null)
                {
                    return tempResult;
                }
            }
            return null;
        }

        #endregion

    }
}
