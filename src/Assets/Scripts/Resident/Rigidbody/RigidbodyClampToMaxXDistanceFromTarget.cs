/*
 * Keeps this rigidbody within MaxDistance of the tracked target along x only, pushing it back
 * through the RigidbodyMover each physics step; DoReset restores the inspector value saved in
 * Awake.
 */
using UnityEngine;

[RequireComponent(typeof(RigidbodyMover))]
public class RigidbodyClampToMaxXDistanceFromTarget : MonoBehaviour, IResettable {

  public float MaxDistance;

  private TargetTracker mTargetTracker;
  private RigidbodyMover mRigidbodyMover;
  private float mInitialMaxDistance;

  private void Awake() {
    mTargetTracker = this.GetComponentWithAssert<TargetTracker>();
    mRigidbodyMover = this.GetComponentWithAssert<RigidbodyMover>();
    mInitialMaxDistance = MaxDistance;
  }

  private void FixedUpdate() {
    float diffX = mTargetTracker.GetAsTransform().position.x - transform.position.x;
    float diffAbsX = Mathf.Abs(diffX);

    if (diffAbsX > MaxDistance) {
      // Example: a target at x 10, the body at 0 and a MaxDistance of 4 give an adjust of 6, which
      // leaves the body exactly 4 short of the target.
      float adjust = (MaxDistance - diffAbsX) * -Mathf.Sign(diffX);
      mRigidbodyMover.AddToPosition(new Vector3(adjust, 0f, 0f));
    }
  }

  #region IResettable implementation

  public void DoReset() {
    MaxDistance = mInitialMaxDistance;
  }

  #endregion
}
