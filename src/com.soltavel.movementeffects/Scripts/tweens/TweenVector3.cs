/*
 * Vector3 tween that moves linearly between start and end by the eased fraction, without clamping,
 * so overshooting eases carry past the endpoints.
 */
using UnityEngine;

public class TweenVector3 : Tween<Vector3>
{
    public TweenVector3()
        : base(Vector3.zero, Vector3.zero, new TweenParams { Mode = TweenMode.Once, Ease = ETweens.Linear })
    { }

    public TweenVector3(Vector3 start, Vector3 end, TweenParams tParams)
        : base(start, end, tParams)
    { }

    public TweenVector3(ETweens easeType, Vector3 start, Vector3 end, float duration, float delay = 0)
        : base(start, end, easeType, duration, delay)
    { }

    public override Vector3 EvaluateValue (float progress)
	{
		return Vector3.LerpUnclamped(mStart,mEnd,EvaluateT(progress));
	}

	/// <summary>
	/// Peak change of the eased fraction per 0.02 s sample, scaled along the start-to-end vector.
	/// </summary>
	public Vector3 GetMaxValueSlope()
	{
		return GetMaxTSlope() * (mEnd - mStart);
	}

    /// <summary>
    /// Movement made by the most recent TweenValue call.
    /// </summary>
    public override Vector3 GetOffset()
    {
        return mCurrentValue - mPreviousValue;
    }
}
