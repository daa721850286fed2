using UnityEngine;

public class TweenQuaternion : Tween<Quaternion>
{
    public TweenQuaternion()
        : base(Quaternion.identity, Quaternion.identity, new TweenParams { Mode = TweenMode.Once, Ease = ETweens.Linear })
    { }

    /// <summary>
    /// Both ends are identity, so the tween holds still until ends are set.
    /// </summary>
    public TweenQuaternion(TweenParams tParams)
        : base(Quaternion.identity, Quaternion.identity, tParams)
    { }

    public TweenQuaternion(Quaternion start, Quaternion end, TweenParams tParams)
        : base(start, end, tParams)
    { }

    public TweenQuaternion(ETweens easeType, Quaternion start, Quaternion end, float duration, float delay = 0)
        : base(start, end, easeType, duration, delay)
    { }

    public override Quaternion EvaluateValue(float progress)
    {
        // SlerpUnclamped lets eased t outside 0..1 rotate past the ends.
        return Quaternion.SlerpUnclamped(mStart, mEnd, EvaluateT(progress));
    }

    public override Quaternion GetOffset()
    {
        // Rotation in the previous value's frame: previous * offset equals current.
        return Quaternion.Inverse(mPreviousValue) * mCurrentValue;
    }

    /// <summary>
    /// Angle offset between the last frame values stored in the tween.
    /// </summary>
    public float GetAngleOffset()
    {
        //You can also get the same result by research the angle with an angle axis conversion.
        return Quaternion.Angle(mPreviousValue, mCurrentValue);
    }

    /// <summary>
    /// Approximation of the max slope of this quaternion wich tween this quaternion
    /// as a linear relation of the total angle between start and end.
    /// </summary>
    public float GetAngleMaxValueSlope()
    {
        // Degrees per 0.02 s sample, e.g. a t step of 0.02 over 90 degrees gives 1.8.
        return (GetMaxTSlope() * Quaternion.Angle(mStart, mEnd));
    }
}
