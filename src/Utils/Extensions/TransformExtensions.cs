/*
 * Extension methods on Transform for building debug names and descriptions and for visiting
 * children. The visitors walk children from last to first and apply a callback or predicate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public static class TransformExtensions 
{
    public static string GetHierarchyName(this Transform t) 
    {
        // A null parent ends the recursion with an empty string, so a root named A gives "/A" and
        // its child B gives "/A/B".
        if (t == null)
        {
            return "";
        }
        return t.parent.GetHierarchyName() + "/" + t.name;
    }

    /// <summary>
    /// Combines the hierarchy path with instance ID, world position, local scale and world Euler
    /// rotation on one line.
    /// </summary>
    public static string GetDetailedDescription(this Transform t)
    {
        return t.GetHierarchyName() + 
            "  InstID " + t.GetInstanceID() + 
            ",  position " + t.position +
            ",  localScale " + t.localScale +
            ",  rotation " + t.rotation.eulerAngles;
    }

    public static void ForEachChild(this Transform t, Action<Transform> action)
    {
        // Walking from the last index down means that if the action detaches or destroys the
        // visited child, the indices still to visit do not shift.
        for (int i = t.childCount - 1; i >= 0; --i)
        {
            action(t.GetChild(i));
        }
    }

    /// <summary>
    /// Visits each child before its own descendants, with siblings from last to first, and recurses
    /// to any depth.
    /// </summary>
    public static void ForEachChildRecursive(this Transform t, Action<Transform> action)
    {
        for (int i = t.childCount - 1; i >= 0; --i)
        {
            Transform child = t.GetChild(i);
            action(child);
            child.ForEachChildRecursive(action);
        }
    }

    public static void ForEachActiveChildRecursive(this Transform t, Action<Transform> action)
    {
        for( int i = t.childCount - 1; i >= 0; --i )
        {
            Transform child = t.GetChild( i );
            // A child whose own active flag is off is skipped along with its whole subtree.
            if( child.gameObject.activeSelf )
            {
                action( child );
                child.ForEachActiveChildRecursive( action );
            }
        }
    }

    /// <summary>
    /// Stops at the first child that fails the predicate. A transform with no children returns
    /// true.
    /// </summary>
    public static bool IsTrueForEachChild(this Transform t, Predicate<Transform> predicate)
    {
        for (int i = t.childCount - 1; i >= 0; --i)
        {
            if (!predicate(t.GetChild(i)))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Appends only the direct children, in index order, to the caller's list without clearing it
    /// first.
    /// </summary>
    public static void GetChildren( this Transform t, List<Transform> children)
    {
        int childCount = t.childCount;
        for (int i = 0; i < childCount; ++i)
        {
            children.Add(t.GetChild(i));
        }
    }
}
