/*
 * Plain helper, not a component. After Start, the owner calls FixedUpdate every physics step while
 * IsRunning. Each call moves the RigidbodyMover linearly from startPosition along direction for
 * distance at speed. When the tween ends, it adds direction*speed as exit velocity and stops.
 * Example: distance 5 at speed 50 takes 0.1 seconds. Speed must be non-zero. FixedUpdate before
 * Start has no mover.
 */
using UnityEngine;

public class GrappleCannonUserMover
{
    private RigidbodyMover mRigidbodyMover;

    private Vector3 mDirection;

    private float mSpeed;

    private bool mIsRunning;

    private TweenVector3 mMovementTween = new TweenVector3(Vector3.zero, Vector3.zero, new TweenParams
    {
        Ease = ETweens.Linear,
        Mode = TweenMode.Once
    });

    public void FixedUpdate()
    {
        // Moves by the gap to the tweened point, so the body lands exactly on the path each step.
        Vector3 value = mMovementTween.TweenValue() - mRigidbodyMover.Rigidbody.position;
        mRigidbodyMover.AddToPosition(value);
        if (!mMovementTween.IsTweening())
        {
            mRigidbodyMover.AddToExitVelocity(mDirection * mSpeed);
            Stop();
        }
    }

    public void Start(RigidbodyMover rigidbodyMover, Vector3 startPosition, Vector3 direction, float distance, float speed)
    {
        mRigidbodyMover = rigidbodyMover;
        mDirection = direction;
        mSpeed = speed;
        Vector3 vector = startPosition + direction * distance;
        mMovementTween.ChangeTweenParameters(startPosition, vector, distance / speed);
        mIsRunning = true;
    }

    public void Stop()
    {
        mMovementTween.Stop();
        mIsRunning = false;
    }

    public bool IsRunning()
    {
        return mIsRunning;
    }
}
