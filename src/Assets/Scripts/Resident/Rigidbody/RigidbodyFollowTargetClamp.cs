/*
 * Follows the target but aims at the nearest point on any of the listed colliders, comparing
 * squared distances so no square roots are needed.
 */
using UnityEngine;

public class RigidbodyFollowTargetClampToClosestCollider : RigidbodyFollowTarget {

  public Collider[] Colliders;

  protected override Vector3 GetMoveToPosition() {
    Vector3 targetTransformPosition = base.GetMoveToPosition();
    // With an empty Colliders array the loop never runs and the plain target position is returned.
    Vector3 closestPointAnyPathPosition = targetTransformPosition;
    float closestPointAnyPathSquareDistance = float.MaxValue;
    for (int i = 0; i < Colliders.Length; ++i) {
      Collider collider = Colliders[i];
      Vector3 closestPointCollider = collider.ClosestPoint(targetTransformPosition);
      float squareDistance = closestPointCollider.SquareDistance(targetTransformPosition);
      if (squareDistance < closestPointAnyPathSquareDistance) {
        closestPointAnyPathPosition = closestPointCollider;
        closestPointAnyPathSquareDistance = squareDistance;
      }
    }

    return closestPointAnyPathPosition;
  }
}
