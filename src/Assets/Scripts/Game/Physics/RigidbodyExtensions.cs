/*
 * Reports whether a Rigidbody's FreezePosition constraint locks one axis, with the axis given as
 * an integer PrimaryAxis3D value.
 */
using UnityEngine;

public static class RigidbodyExtensions
{
  public static bool IsPositionAxisConstrained(this Rigidbody rigidbody, int axis)
  {
    switch (axis)
    {
      case (int) PrimaryAxis3D.X:
        return rigidbody.constraints.Has(RigidbodyConstraints.FreezePositionX);
      case (int) PrimaryAxis3D.Y:
        return rigidbody.constraints.Has(RigidbodyConstraints.FreezePositionY);
      case (int) PrimaryAxis3D.Z:
        return rigidbody.constraints.Has(RigidbodyConstraints.FreezePositionZ);
      // Any integer that is not X, Y or Z counts as unconstrained.
      default:
        return false;
    }
  }
}
