using UnityEngine;

/// <summary>
/// Helper methods used by classes that implement IRigidbodyMover
/// </summary>
public static class RigidbodyHelpers
{
  /// <summary>
  /// An IRigidbodyMover will call this in its FixedUpdate methods when following
  /// another IRigidbodyMover's velocity.
  /// 
  /// Desired behavior currently consists of following the other mover's velocity and rotation while maintaining a constant relative
  /// angle and also accounting for the rotation around the other mover in its velocity
  /// If the other mover requested a teleport, this will also request a teleport.
  /// </summary>
  /// <param name="rigidbodyMover">The self-managing mover procedure to follow</param>
  /// <param name="otherRigidbodyMover">The reference mover procedure to follow</param>
  public static void RigidbodyMoverFollowOtherRigidbodyMover(RigidbodyMover rigidbodyMover, RigidbodyMover otherRigidbodyMover)
  {
    Vector3 ignored0;
    Vector3 ignored1;
    // Convenience overload that discards the per-frame deltas.
    RigidbodyMoverFollowOtherRigidbodyMover(rigidbodyMover, otherRigidbodyMover, out ignored0, out ignored1);
  }

  /// <summary>
  /// An IRigidbodyMover will call this in its FixedUpdate methods when following
  /// another IRigidbodyMover's velocity.
  /// 
  /// Desired behavior currently consists of following the other mover's velocity and rotation while maintaining a constant relative
  /// angle and also accounting for the rotation around the other mover in its velocity
  /// If the other mover requested a teleport, this will also request a teleport.
  /// </summary>
  /// <param name="rigidbodyMover">The self-managing mover procedure to follow</param>
  /// <param name="otherRigidbodyMover">The reference mover procedure to follow</param>
  /// <param name="deltaPosition">The original changes to the position from the other mover this frame (Velocity+Teleport)</param>
  /// <param name="deltaRotation">The original changes to the rotation from the other mover this frame (Velocity)</param>
  public static void RigidbodyMoverFollowOtherRigidbodyMover(RigidbodyMover rigidbodyMover, RigidbodyMover otherRigidbodyMover, out Vector3 deltaPosition, out Vector3 deltaRotation)
  {
    deltaPosition = otherRigidbodyMover.DisplacementThisFrame;
    Quaternion deltaRotationQuaternion = otherRigidbodyMover.RotationThisFrame;
    // eulerAngles are in 0..360. AddToRotation later wraps them to -180..180 so small negative
    // turns stay small.
    deltaRotation = deltaRotationQuaternion.eulerAngles;
    // A non-zero rotation of the other mover must also carry this mover around the other's
    // position, not only turn it.
    if (deltaRotation.IsNotZero())
    {
      //Rotate to be "inside" the other mover's velocity
      //This consists of taking the current relative position, applying the other mover's rotation to it
      // And then setting the resulting displacement
      Vector3 fromOtherMoverToThisMover = rigidbodyMover.transform.position - otherRigidbodyMover.transform.position;
      // Conjugating by the other mover's rotation treats RotationThisFrame as a turn about its
      // local axes, expressed in world space.
      Quaternion totalRotationChange = otherRigidbodyMover.transform.rotation * otherRigidbodyMover.RotationThisFrame * Quaternion.Inverse(otherRigidbodyMover.transform.rotation);
      Vector3 movedRelativePosition = totalRotationChange * fromOtherMoverToThisMover;
      // Example: offset (2,0,0) turned 90° about up becomes (0,0,-2), so this frame adds
      // (-2,0,-2).
      Vector3 deltaPositionFromRotation = movedRelativePosition - fromOtherMoverToThisMover;
      deltaPosition += deltaPositionFromRotation;
    }
    if (otherRigidbodyMover.TeleportPosition)
    {
      // A teleport of the other mover is mirrored as a teleport, and the reported deltaPosition is
      // then zero.
      rigidbodyMover.TeleportToPosition(rigidbodyMover.transform.position + deltaPosition);
      deltaPosition = Vector3.zero;
    }
    else
    {
      rigidbodyMover.AddToPosition(deltaPosition);
    }
    if (otherRigidbodyMover.TeleportRotation)
    {
      // The teleported rotation is composed on the right of this mover's current rotation.
      rigidbodyMover.TeleportToRotation(rigidbodyMover.transform.rotation * deltaRotationQuaternion);
      deltaRotation = Vector3.zero;
    }
    else
    {
      rigidbodyMover.AddToRotation(deltaRotation);
    }
  }
}
