using UnityEngine;

/// <summary>
/// IgnoreCollidersInRigidbody will ignore all of its child colliders that are not
///  parented under another rigidbody from the specified rigidbody from colliding with
///  serialized rigidbody's child colliders.
/// </summary>
public class IgnoreCollidersInRigidbody : MonoBehaviour
{
    public Rigidbody RigidbodyToIgnore;

    private void Awake()
    {
        Collider[] componentsA = this.GetComponentsWithAssert<Collider>();
        Collider[] componentsB = RigidbodyToIgnore.GetComponentsInChildrenStopAtThisComponentType<Collider>(true);

        for (int a = 0; a < componentsA.Length; a++)
        {
            for (int b = 0; b < componentsB.Length; b++)
            {
                // Every pair is ignored, so cost is A times B calls; colliders added after Awake
                // are not covered.
                Physics.IgnoreCollision(componentsA[a], componentsB[b]);
            }
        }
    }
}
