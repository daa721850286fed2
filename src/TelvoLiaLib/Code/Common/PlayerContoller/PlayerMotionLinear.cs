/*
 * Moves a single scalar position along one axis from a signed input. Each update turns non-zero
 * input into a target velocity, eases the current velocity toward it through DefaultMoveLerp, and
 * adds velocity times Time.deltaTime to the position. The max speed stays zero until SetMaxSpeed
 * is called.
 */
using System;
using UnityEngine;

/// <summary>
/// Motion used for linear *only* movement (e.g., vines) - it will not only apply linear movement, 
/// but also prevent all other movement types.
/// </summary>
[Serializable]
public class PlayerMotionLinear
{
    public MoveLerp DefaultMoveLerp;
    private float mCurrentVelocity = 0;
    private float mTargetVelocity = 0;
    private float mCurrentPosition = 0;
    private float mMaxSpeed = 0;

    [Tooltip("If the input is non-zero, the calculated speed will begin at this (i.e. never be less than this value).")]
    public float MinSpeed = 2.0f;

    public void MyStart(VelocityCache velocityCache)
    {
        // Clears the shared velocity cache only; this class's own fields keep their values.
        velocityCache.ResetVelocity();
    }

    public void Enter()
    {
        // Only velocity is zeroed, so position survives re-entry.
        mCurrentVelocity = 0.0f;
    }

    public void MyFixedUpdate(float moveInputY)
    {
        UpdateMotion(moveInputY);
    }

    public void MyLateUpdate(float moveInputY)
    {
        UpdateMotion(moveInputY);
    }
    

    private void UpdateMotion(float moveInputY)
    {
        if (moveInputY != 0)
        {
            // Capping by mMaxSpeed keeps the range ordered: MinSpeed 2 with max 1.5 gives 1.5 to
            // 1.5.
            var minSpeed = Mathf.Min(MinSpeed, mMaxSpeed);
                // map y to our speed range (between min and max speed)
                mTargetVelocity = MoveMath.MapClampedSignAware(-moveInputY,0, 1, minSpeed, mMaxSpeed);

        }
        else
        {
            mTargetVelocity = 0;
        }

        mCurrentVelocity = DefaultMoveLerp.Towards(mCurrentVelocity, mTargetVelocity, 1f);
        mCurrentPosition += mCurrentVelocity * Time.deltaTime;
    }

    public void Exit()
    {
    }

    public float GetCurrentPosition()
    {
        return mCurrentPosition;
    }

    public void SetCurrentPosition(float position)
    {
        mCurrentPosition = position;
    }

    public float ClampCurrentPosition(float linearPositionMin, float linearPositionMax)
    {
        // The minimum is tested first, so if min exceeds max the result is min.
        mCurrentPosition = mCurrentPosition < linearPositionMin
            ? linearPositionMin
            : (mCurrentPosition > linearPositionMax ? linearPositionMax : mCurrentPosition);
        return mCurrentPosition;
    }

    public void SetMaxSpeed(float maxSpeed)
    {
        mMaxSpeed = maxSpeed;
    }

    public float GetCurrentVelocity()
    {
        return mCurrentVelocity;
    }

    public float GetTargetVelocity()
    {
        return mTargetVelocity;
    }
}
