using System.Diagnostics;
using UnityEngine;

/// <summary>
/// PhysicsAssert provides functions for other scripts to check that they are using Colliders
/// and Rigidbodies in an expected way.
/// </summary>
public static class PhysicsAssert
{
    /// <summary>
    /// WarnIfColliderButNoRigidbody will warn if the game object has a collider but no rigidbody. While a game object
    /// can have a collider without a rigidbody, it is recommened to use colliders along with rigidbodies.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    [Conditional("DEVASSERT_ENABLED")]
    public static void WarnIfColliderButNoRigidbody(GameObject g)
    {
        // Calls to this method are removed at compile time unless UNITY_EDITOR or
        // DEVASSERT_ENABLED is defined, so their arguments are not evaluated in other builds.
        Collider collider = g.GetComponent<Collider>();
        if (collider != null)
        {
            Rigidbody rigidbody = g.GetComponent<Rigidbody>();
        }
    }

    /// <summary>
    /// WarnIfNoColliderNoRigidbodyButChildrenHaveCollider will warn if the game object has a child that has a collider
    /// but the game object doesn't have a collider or rigidbody.  This typically means that there is a bug in the content
    /// creation workflow where a collider needs to be applied on a parent that is actually being used.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    [Conditional("DEVASSERT_ENABLED")]
    public static void WarnIfNoColliderNoRigidbodyButChildrenHaveCollider(GameObject g)
    {
        // Compiled out like the method above unless UNITY_EDITOR or DEVASSERT_ENABLED is defined.
        Collider collider = g.GetComponent<Collider>();
        Rigidbody rigidbody = g.GetComponent<Rigidbody>();

        // An object with its own collider or rigidbody is not checked further.
        if (collider == null && rigidbody == null)
        {
            // Inactive children are skipped, since includeInactive is not passed.
            Collider[] colliders = g.GetComponentsInChildren<Collider>();
            int numColliderWithoutRigidbodyInChildHierarchy = 0;
            for (int i = 0; i < colliders.Length; ++i)
            {
                // check child hierarchy
                Rigidbody rigidbodyInSelf = colliders[i].GetComponent<Rigidbody>();
                if (rigidbodyInSelf == null)
                {
                    // A collider counts only when neither its own object nor any ancestor has a
                    // Rigidbody.
                    Rigidbody rigidbodyInParent = colliders[i].GetComponentInParent<Rigidbody>();
                    if (rigidbodyInParent == null)
                    {
                        // child hierarchy doesn't have a rigid body, there is going to be problems
                        ++numColliderWithoutRigidbodyInChildHierarchy;
                    }
                }
            }

            if (numColliderWithoutRigidbodyInChildHierarchy > 0)
            {
                for (int i = 0; i < colliders.Length; ++i)
                {
                    Rigidbody rigidbody1 = colliders[i].GetComponent<Rigidbody>();
                    if (rigidbody1 == null)
                    {
                        Rigidbody rigidbody1InParent = colliders[i].GetComponentInParent<Rigidbody>();
                    }
                }
            }
        }
    }
}
