/*
 * Float tween from start to end. The default instance runs 0 to 1 once, linearly, with zero
 * duration, so it is stopped until timings are set.
 */
using UnityEngine;

public class TweenFloat : Tween<float>
{
    public TweenFloat()
        : base(0f, 1f, new TweenParams { Mode = TweenMode.Once, Ease = ETweens.Linear })
    { }

    public TweenFloat(float start, float end, TweenParams tParams)
        : base(start, end, tParams)
    { }

    public TweenFloat(ETweens easeType, float start, float end, float duration, float delay = 0)
        : base(start, end, easeType, duration, delay)
    { }

    public override float EvaluateValue (float t)
    {
        return Mathf.LerpUnclamped(mStart, mEnd, EvaluateT(t));
    }

    /// <summary>
    /// Peak change of the eased fraction per 0.02 s step, times the span; negative when end is
    /// below start.
    /// </summary>
    public float GetMaxValueSlope()
    {
        return GetMaxTSlope() * (mEnd - mStart);
    }

    public override float GetOffset()
    {
        return mCurrentValue - mPreviousValue;
    }
}
