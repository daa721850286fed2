/*
 * Eases by sampling an AnimationCurve at normalised time, ignoring the ease argument. The curve
 * can be swapped at runtime through ReplaceCurve.
 */
using UnityEngine;

public class AnimationCurveTween : TweenInterpolator
{
	AnimationCurve mAnimationCurve;

    public AnimationCurveTween( AnimationCurve animationCurve )
    {
        mAnimationCurve = animationCurve;
    }

    public override float GetT( float elapsedTime, float duration, ETweens ease )
    {
        // The curve is read on a 0..1 time axis, and its output is not clamped here.
        return mAnimationCurve.Evaluate( elapsedTime / duration );
    }

    public override bool IsSuitableEaseType( ETweens easeType )
    {
        return easeType == ETweens.AnimationCurve;
    }

    public void ReplaceCurve( AnimationCurve curve )
    {
        mAnimationCurve = curve;
    }
}
