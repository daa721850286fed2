using UnityEngine;

/// <summary>
/// IgnoreCollisionOnChildColliders will tell all of its child colliders to ignore colliding
///  with each other.
/// </summary>
public class IgnoreCollisionOnChildColliders : MonoBehaviour
{
    private void Awake()
    {
        Collider[] colliders = GetComponentsInChildren<Collider>(true);
        for (int colliderIndexOuter = 0; colliderIndexOuter < colliders.Length; ++colliderIndexOuter)
        {
            // Starting past the outer index visits each pair once and never pairs a collider with
            // itself; 5 colliders give 10 calls.
            for (int colliderIndexInner = colliderIndexOuter + 1; colliderIndexInner < colliders.Length; ++colliderIndexInner)
            {
                Physics.IgnoreCollision(colliders[colliderIndexOuter], colliders[colliderIndexInner]);
            }
        }
    }
}
