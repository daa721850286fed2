/*
 * Settles a spinning rigidbody at a multiple of RotationStepDegrees around one axis. FixedUpdate
 * reads the axis angular speed each physics step and compares it with the previous step's value to
 * move between four states. Once the speed drops below StoppingSpeedDegrees, StartMoveToRest sets
 * up a linear tween toward a step angle. MovingToRest then feeds the tween's per-step offset into
 * the RigidbodyMover as rotation until the tween ends.
 */
using UnityEngine;

[RequireComponent(typeof(RigidbodyMover))]
[DisallowMultipleComponent]
public class PhysicsRestAtRotation : MonoBehaviour {

  public float RotationStepDegrees = 90f;

  public float StoppingSpeedDegrees = 50f;

  public Vector3Utils.AxisEnum Axis;

  public float DefaultRotateDirection = 1;


  private RigidbodyMover mRigidbodyMover;


  /// <summary>
  /// Axis speed from the last step, in degrees per second; most state changes come from comparing
  /// the current speed against it.
  /// </summary>
  private float mPreviousAxisAngularVelocityDegrees;

  private Vector3 mRotationAxis;
  private Vector3 mRotationForward;

  private TweenFloat mRestTween = new TweenFloat();

  private const float cRestAngleToleranceDegrees = 5f;
  private const float cSpeedingUpToleranceDegrees = 5f;


  private State mState;

  private enum State {
    Rest,
    SlowingDown,
    MovingToRest,
    SpeedingUp,
  }

  private void Awake() {
    mRigidbodyMover = this.GetComponentWithAssert<RigidbodyMover>();
    mRotationAxis = Vector3Utils.AxisValueVector(Axis, DefaultRotateDirection);
    mRotationForward = Vector3.Cross(mRotationAxis, Vector3.up);
  }

  private void OnEnable() {
    if (Singleton<PauseController>.instance.IsPaused) { return; } // if we are paused we will just go into SpeedingUp in FixedUpdate because we did not stop earlier when paused

    mState = State.Rest;
    mPreviousAxisAngularVelocityDegrees = 0f;
  }

  private void FixedUpdate() {
    Rigidbody rigidbody = mRigidbodyMover.Rigidbody;
    float axisAngularVelocityDegrees = GetAxisAngularVelocityDegrees(rigidbody.angularVelocity);

    switch (mState) {
      case State.Rest: {
          // Any rise in speed since the last step counts as a new push, and the settling logic
          // waits until the body slows again.
          if (axisAngularVelocityDegrees > mPreviousAxisAngularVelocityDegrees) {
            mState = State.SpeedingUp;
          }
          else {
            float currentAngleDegrees = GetCurrentAngleDegreesAroundAxis();
            float remainingDegrees = MathHelpers.RoundToNearestMultiple(currentAngleDegrees, RotationStepDegrees);
            // Only drift beyond the 5-degree tolerance restarts the tween: if rounding gives 90,
            // an angle of 97 restarts it but 93 does not.
            if (Mathf.Abs(Mathf.DeltaAngle(currentAngleDegrees, remainingDegrees)) > cRestAngleToleranceDegrees) {
              StartMoveToRest(currentAngleDegrees);
            }
          }
        }
        break;
      case State.SlowingDown: {
          if (axisAngularVelocityDegrees > mPreviousAxisAngularVelocityDegrees) {
            mState = State.SpeedingUp;
          }
          else if (axisAngularVelocityDegrees == 0) {
            mState = State.Rest;
          }
          else if (axisAngularVelocityDegrees < StoppingSpeedDegrees) {
            float currentAngleDegrees = GetCurrentAngleDegreesAroundAxis();
            StartMoveToRest(currentAngleDegrees);
          }
        }
        break;
      case State.MovingToRest: {
          // The threshold is StoppingSpeedDegrees plus 5, which is 55 by default, because
          // StartMoveToRest itself adds StoppingSpeedDegrees of angular velocity.
          if (axisAngularVelocityDegrees > StoppingSpeedDegrees + cSpeedingUpToleranceDegrees) {
            mState = State.SpeedingUp;
          }
          else {
            mRestTween.TweenValue();
            mRigidbodyMover.AddToRotation(mRotationAxis * mRestTween.GetOffset());
            if (!mRestTween.IsTweening()) {
              mState = State.Rest;
            }
          }
        }
        break;
      case State.SpeedingUp: {
          if (axisAngularVelocityDegrees < mPreviousAxisAngularVelocityDegrees) {
            mState = State.SlowingDown;
          }
          else {
            // Do nothing, keep speeding up
          }
        }
        break;
    }

    mPreviousAxisAngularVelocityDegrees = axisAngularVelocityDegrees;
  }

  private void StartMoveToRest(float currentAngleDegrees) {
    float targetAngleDegrees = MathHelpers.RoundToNextMultiple(currentAngleDegrees, RotationStepDegrees);
    // DeltaAngle keeps the span within -180 to 180; a 10-degree span at the default 50 degrees per
    // second gives a 0.2-second tween.
    float duration = Mathf.DeltaAngle(currentAngleDegrees, targetAngleDegrees) / StoppingSpeedDegrees;

    mRestTween.ChangeTweenParameters(currentAngleDegrees, targetAngleDegrees, new TweenParams() {
      Duration = duration,
      Ease = ETweens.Linear,
      Mode = TweenMode.Once
    });

    // Note: We need to start at a speed other change from Rest to SlowingDown (moving to rest) will be triggered
    mRigidbodyMover.AddToAngularVelocity(mRotationAxis * StoppingSpeedDegrees);
    mState = State.MovingToRest;
  }

  private float GetCurrentAngleDegreesAroundAxis() {
    return Vector3.SignedAngle(mRotationForward, transform.rotation * mRotationForward, mRotationAxis);
  }

  private float GetAxisAngularVelocityDegrees(Vector3 angularVelocityRadians) {
    // Takes the component indexed by the Axis value, drops its sign and converts from radians, so
    // 1 rad/s reads as about 57.3 degrees.
    return Mathf.Abs(angularVelocityRadians[(int)Axis]) * Mathf.Rad2Deg;
  }
}
