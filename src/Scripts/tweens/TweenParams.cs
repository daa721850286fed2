/*
 * Serializable tween settings: play mode, easing, an optional curve, and three timing spans whose
 * sum gives the full run length.
 */
using System;
using UnityEngine;

[Serializable]
public struct TweenParams
{
	public TweenMode Mode;
	public ETweens Ease;
	public AnimationCurve AnimationCurve;
	public float Duration;
	public float StartDelay;
	public float EndDelay;

	public float TotalDuration
	{
		get
		{
			return Duration + StartDelay + EndDelay;
		}
	}

	/// <summary>
	/// Only the three timings are blended: blend is passed to MoveMath.MapClamped with 0..1 as its
	/// source range and A's and B's values as the target. Mode, ease and curve are copied from A
	/// unchanged.
	/// </summary>
	public static void Blend( TweenParams InputSetA, TweenParams InputSetB, ref TweenParams OutputSet, float blend)
	{
		OutputSet.Mode = InputSetA.Mode;
		OutputSet.Ease = InputSetA.Ease;
		OutputSet.AnimationCurve = InputSetA.AnimationCurve;
		OutputSet.Duration = MoveMath.MapClamped( blend, 0, 1, InputSetA.Duration, InputSetB.Duration);
		OutputSet.StartDelay = MoveMath.MapClamped(blend, 0, 1, InputSetA.StartDelay, InputSetB.StartDelay);
		OutputSet.EndDelay = MoveMath.MapClamped(blend, 0, 1, InputSetA.EndDelay, InputSetB.EndDelay);
	}
}
