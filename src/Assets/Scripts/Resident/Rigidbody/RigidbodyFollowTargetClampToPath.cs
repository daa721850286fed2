/*
 * Follows the target while clamping the goal through Path's ClampPositionToPath for the target
 * position.
 */
using UnityEngine;

public class RigidbodyFollowTargetClampToPath : RigidbodyFollowTarget {

  public PointsPath Path;

  protected override Vector3 GetMoveToPosition() {
    Vector3 targetTransformPosition = base.GetMoveToPosition();
    return Path.ClampPositionToPath(targetTransformPosition);
  }

}
