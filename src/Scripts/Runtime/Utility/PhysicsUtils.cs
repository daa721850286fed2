/*
 * Helpers over UnityEngine.Physics: one builds a layer mask from the collision matrix, and one
 * computes the penetration between two colliders at their current transforms.
 */
using UnityEngine;

/// <summary>
/// PhysicsUtils provides additional physics calculations beyond those of raw Rigidbodies
///  and Colliders.
/// </summary>
public static class PhysicsUtils
{
    public static int GetMaskForEverythingLayerCollidesWith(int layer)
    {
        int mask = 0;
        // Bit n of the result is set when the given layer collides with layer n. A layer ignoring
        // only layer 3 yields every bit except 1 << 3.
        for (int layerIndex = 0; layerIndex < 32; ++layerIndex)
        {
            if (!Physics.GetIgnoreLayerCollision(layer, layerIndex))
            {
                mask |= 1 << layerIndex;
            }
        }
        return mask;
    }

    public static bool ComputePenetration(Collider colliderA, Collider colliderB, out Vector3 direction, out float distance)
    {
        return Physics.ComputePenetration(colliderA, colliderA.transform.position, colliderA.transform.rotation, colliderB, colliderB.transform.position, colliderB.transform.rotation, out direction, out distance);
    }
}
