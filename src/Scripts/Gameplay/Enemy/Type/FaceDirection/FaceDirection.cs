/*
 * Turns a transform toward a 2D level direction blended toward the screen. It tweens from the
 * current rotation to that target over a time set by the angle and RotationSpeed.
 * RotateToDirection starts a tween and enables the component. Subclasses advance the tween through
 * TweenValue, which disables the component again once the tween ends. SnapToDirection jumps
 * straight to the target.
 */
using System;
using UnityEngine;

public class FaceDirection : MonoBehaviour, ICustomizableComponent, IResettable
{
    public Level2DDirection Direction;
    public float RotationSpeed;
    [Range(0f, 1f)]
    public float ForwardInfluece = 0.5f;
    public ETweens EaseType = ETweens.Linear;

    private Level2DDirection mRotateToDirection;
    private TweenQuaternion mTween = new TweenQuaternion();

    public bool IsRotating { get; private set; }
    public Level2DDirection RotatingToDirection { get { return mRotateToDirection; } }

    void Start()
    {
        DoReset();
    }

    public System.Type GetCustomizableParametersType()
    {
        return typeof(FaceDirectionParameters);
    }

    public void DoReset()
    {
        mTween.ChangeTweenParameters(new TweenParams()
        {
            Ease = this.EaseType
        });
        // Clearing the requested direction first keeps RotateToDirection from returning early when
        // Direction equals the last request.
        mRotateToDirection = Level2DDirection.None;
        RotateToDirection(Direction);
    }

    public virtual void RotateToDirection(Level2DDirection level2DDirection)
    {
        if (mRotateToDirection == level2DDirection)
        {
            return;
        }
        mRotateToDirection = level2DDirection;

        var transform = GetTransform();
        var targetRotation = GetTargetRotation(level2DDirection);

        var angleDifference = Quaternion.Angle(transform.rotation, targetRotation);
        // Duration is angle over speed, e.g. 90 degrees at a RotationSpeed of 180 gives 0.5
        // seconds.
        var tweenTime = angleDifference / this.RotationSpeed;
        mTween.ChangeTweenParameters(transform.rotation, targetRotation, tweenTime, 0f, 0f);

        IsRotating = true;
        enabled = true;
    }

    public virtual void SnapToDirection(Level2DDirection level2DDirection)
    {
        if (IsRotating)
        {
            IsRotating = false;
            enabled = false;
        }

        // The requested direction stays as it was, so a later RotateToDirection to that earlier
        // request still returns early.
        GetTransform().rotation = GetTargetRotation(level2DDirection);
    }
    protected virtual Transform GetTransform()
    {
        return this.transform;
    }
    public float GetNormalisedSpeed()
    {
        var angleMax = mTween.GetAngleMaxValueSlope();
        // Ratio of the current angle offset to the tween's maximum slope, or zero when that
        // maximum is zero, which avoids a division by zero.
        if (angleMax != 0f)
        {
            return Mathf.Abs(mTween.GetAngleOffset()) / angleMax;
        }
        else
        {
            return 0f;
        }
    }

    protected Quaternion GetTargetRotation(Level2DDirection level2DDirection)
    {
        // ForwardInfluece 0 gives the pure direction, 1 faces -Z, and 0.5 lies halfway between
        // them.
        return Quaternion.Slerp(level2DDirection.AsQuaternion(), Quaternion.LookRotation(Vector3.back), ForwardInfluece);
    }

    protected Quaternion TweenValue()
    {
        var quat = mTween.TweenValue();
        if (!mTween.IsTweening())
        {
            IsRotating = false;
            enabled = false;
        }
        return quat;
    }

    protected Quaternion GetTweenOffset()
    {
        return mTween.GetOffset();
    }
}
