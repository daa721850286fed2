/*
 * Follows the target while clamping the goal to Collider's closest point to it.
 */
using UnityEngine;

public class RigidbodyFollowTargetClampToCollider : RigidbodyFollowTarget {

  public Collider Collider;

  protected override Vector3 GetMoveToPosition() {
    Vector3 targetTransformPosition = base.GetMoveToPosition();

    return Collider.ClosestPoint(targetTransformPosition);
  }
}
