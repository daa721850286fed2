/*
 * Zeroes a Rigidbody's linear and angular velocity whenever the object is reset. The body is
 * cached in Awake.
 */
using UnityEngine;

/// <summary>
/// Clears the velocities of a Rigidbody on reset
/// </summary>
[DisallowMultipleComponent]
[RequireComponent(typeof(Rigidbody))]
public class RigidbodyObjectReset : MonoBehaviour, IResettable
{
  private Rigidbody mRigidbody;

  #region Monobehaviour
  private void Awake()
  {
    mRigidbody = this.GetComponentWithAssert<Rigidbody>();
  }
  #endregion

  public void DoReset()
  {
    // Unity treats a missing or destroyed Rigidbody as false, so reset does nothing in that case.
    if (!mRigidbody)
    {
      return;
    }

    mRigidbody.velocity = Vector3.zero;
    mRigidbody.angularVelocity = Vector3.zero;
  }
}
