/*
 * Colour tween that blends start to end channel by channel by the eased fraction, without
 * clamping, so overshooting eases can push channels outside 0..1.
 */
using UnityEngine;

public class TweenColor : Tween<Color>
{
    public TweenColor()
        : base(Color.black, Color.black, new TweenParams { Mode = TweenMode.Once, Ease = ETweens.Linear })
    { }

    public TweenColor(Color start, Color end, TweenParams tParams)
        : base(start, end, tParams)
    { }

    public TweenColor(ETweens easeType, Color start, Color end, float duration, float delay = 0)
        : base(start, end, easeType, duration, delay)
    { }

    public override Color EvaluateValue(float progress)
	{
		return  Color.LerpUnclamped(mStart,mEnd,EvaluateT(progress));
	}

	/// <summary>
	/// Largest per-step change in the eased fraction, scaled by the colour difference.
	/// </summary>
	public Color GetMaxValueSlope()
	{
		return GetMaxTSlope() * (mEnd - mStart);
	}

    public override Color GetOffset()
    {
        return mCurrentValue - mPreviousValue;
    }
}
