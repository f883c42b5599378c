/*
 * Searches a transform hierarchy for descendants by name, by name plus component type, or by
 * component type alone, and tests ancestry and rectangle containment. The searches recurse depth
 * first and never examine the starting object itself, only its descendants.
 */
using UnityEngine;
using System.Collections.Generic;

public static class FENRIREXExtensions
{

    /// <summary>
    /// Find a child by name
    /// </summary>
    public static GameObject FindChildWithName(Transform transform, string childName)
    {
        return FindChildWithNameInternal(transform, childName);
    }

    /// <summary>
    /// Find a child with a component by type T and name
    /// </summary>
    public static T FindChildWithName<T>(Transform transform, string childName) where T : Component
    {
        return FindChildWithNameInternal<T>(transform, childName);
    }

    /// <summary>
    /// Find a child by name
    /// </summary>
    private static GameObject FindChildWithNameInternal(Transform parent, string childName)
    {
        if (parent == null)
        {
            return null;
        }

        // The search is depth first: each child's whole subtree is searched before its next
        // sibling. A match nested under an earlier child is therefore returned ahead of a later
        // direct child with the same name.
        foreach (Transform childTransform in parent)
        {
            if (childTransform.name == childName)
            {
                return childTransform.gameObject;
            }

            GameObject foundChild = FindChildWithNameInternal(childTransform, childName);
            if (foundChild != null)
            {
                return foundChild;
            }
        }

        return null;

    }

    /// <summary>
    /// Find a child with a component by type T and name
    /// </summary>
    private static T FindChildWithNameInternal<T>(Transform parent, string childName) where T : Component
    {

        if (parent == null)
        {
            return null;
        }

        foreach (Transform childTransform in parent)
        {
            // A child with the right name but no T is not returned; the search continues into its
            // subtree and then its later siblings.
            if ((childTransform.name == childName) &&
                (childTransform.GetComponent<T>() != null))
            {
                return childTransform.GetComponent<T>();
            }

            T t = FindChildWithNameInternal<T>(childTransform, childName);

            // Uses Unity's bool conversion on the component, which treats both null and destroyed
            // objects as not found.
            if (t)
            {
                return t;
            }
        }

        return null;

    }

    /// <summary>
    /// Find all children with component of type T
    /// </summary>
    public static List<T> FindChildrenWithComponent<T>(this GameObject go) where T : Component
    {

        return FindChildrenWithComponent<T>(go.transform);

    }

    /// <summary>
    /// Find all children with component of type T
    /// </summary>
    private static List<T> FindChildrenWithComponent<T>(Transform parent) where T : Component
    {

        List<T> foundComponents = new List<T>();

        // Collects every descendant's first T in depth-first order, each parent before its own
        // children. The root's own component is not included, and an empty hierarchy yields an
        // empty list rather than null.
        foreach (Transform childTransform in parent)
        {
            T foundComponent = childTransform.GetComponent<T>();

            if (foundComponent != null)
            {
                foundComponents.Add(foundComponent);
            }

            List<T> foundChildrenComponents = FindChildrenWithComponent<T>(childTransform);

            foundComponents.AddRange(foundChildrenComponents);
        }

        return foundComponents;
    }

    public static bool IsChildOf(this Transform transform, Transform parent)
    {
        if (transform == null)
        {
            return false;
        }

        // A null parent stands for the scene root, so any existing transform counts as beneath it.
        if (parent == null)
        {
            return true;
        }

        // A transform is not its own child; only strict ancestors reached by walking the parent
        // links match.
        if (transform == parent)
        {
            return false;
        }

        Transform currentParent = transform.parent;
        while (currentParent != null)
        {
            if (currentParent == parent)
            {
                return true;
            }

            currentParent = currentParent.parent;
        }

        return false;
    }

    public static bool IsChildOf(this GameObject gameObject, Transform parent)
    {
        if (gameObject == null)
        {
            return false;
        }

        return IsChildOf(gameObject.transform, parent);
    }
	
    public static RectContainResult Contains(this Rect rect, Rect otherRect)
    {
        int result = 0;
		
        float otherMin_x = otherRect.x;
        float otherMax_x = otherRect.x + otherRect.width;
		
        float otherMin_y = otherRect.y;
        float otherMax_y = otherRect.y + otherRect.height;
		
        // Each of otherRect's four edges scores one point if it lies within rect's span on its
        // axis, bounds inclusive. Example: rect (0,0,10,10) and otherRect (5,5,10,10) give x 5 in,
        // x 15 out, y 5 in, y 15 out, for a score of 2 and Partial.
        if (otherMin_x >= rect.x && otherMin_x <= rect.x + rect.width)
        {
            result++;
        }
		
        if (otherMax_x >= rect.x && otherMax_x <= rect.x + rect.width)
        {
            result++;
        }
		
        if (otherMin_y >= rect.y && otherMin_y <= rect.y + rect.height)
        {
            result++;
        }
		
        if (otherMax_y >= rect.y && otherMax_y <= rect.y + rect.height)
        {
            result++;
        }
		
        // otherRect is outside when its span misses rect's on either axis. An otherRect that
        // fully encloses rect scores 0 and reports Partial.
        if (otherMax_x < rect.x || otherMin_x > rect.x + rect.width || otherMax_y < rect.y || otherMin_y > rect.y + rect.height)
        {
            return RectContainResult.Outside;
        }
        else if (result == 4)
        {
            return RectContainResult.Inside;
        }
        else
        {
            return RectContainResult.Partial;
        }
    }
}
