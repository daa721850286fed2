/*
 * Moves the rigidbody toward a goal point at up to MovementSpeed units per second; subclasses
 * override GetMoveToPosition to constrain the goal, which by default is the tracked target's
 * position.
 */
using UnityEngine;

[RequireComponent(typeof(RigidbodyMover))]
public class RigidbodyFollowTarget : MonoBehaviour {

  public float MovementSpeed = 30;

  private RigidbodyMover mRigidbodyMover;
  private TargetTracker mTargetTracker;

  protected virtual void Awake() {
    mRigidbodyMover = this.GetComponentWithAssert<RigidbodyMover>();
    mTargetTracker = this.GetComponentWithAssert<TargetTracker>();
  }

  protected virtual void FixedUpdate() {
    // At speed 30 and a 0.02-second step, each step moves at most 0.6 units and never overshoots
    // the goal.
    Vector3 positionDelta = Vector3.MoveTowards(transform.position, GetMoveToPosition(), MovementSpeed * Time.deltaTime);
    mRigidbodyMover.AddToPosition(positionDelta - transform.position);
  }

  protected virtual Vector3 GetMoveToPosition() {
    return mTargetTracker.GetAsTransform().position;
  }
}
