/*
 * Untyped core of a tween: timing state, the two parameter sets, the easing interpolator and the
 * per-event callback lists, all advanced by the typed subclass. Callers register handlers by
 * TweenCallbackType, query progress and remaining time, and can stop the tween. The eased fraction
 * comes from an interpolator chosen to match the current ease.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TweenCallbackTypeEquality : IEqualityComparer<TweenCallbackType>
{
    #region IEqualityComparer implementation

    public bool Equals(TweenCallbackType x, TweenCallbackType y)
    {
        return (x == y);
    }

    public int GetHashCode(TweenCallbackType obj)
    {
        return (int)obj;
    }

    #endregion
}

public abstract class Tween
{
    protected enum State
	{
		None,
		Playing,
		Delaying,
		FinishedLoop,
		Stopped
	}

	/// <summary>
	/// One multicast delegate per event type; AddCallback combines handlers into it and
	/// RemoveCallback subtracts them.
	/// </summary>
	protected Dictionary<TweenCallbackType, Action> mCallback = new Dictionary<TweenCallbackType, Action>(new TweenCallbackTypeEquality());
	protected TweenInterpolator mInterpolator;
	protected float mTotalDuration;
	protected float mElapsedTime;

	protected State mCurrentState;
	/// <summary>
	/// mOriginalParams is the baseline restored on every restart; mParams is the working copy that
	/// ping-pong and inversion alter.
	/// </summary>
	protected TweenParams  mOriginalParams;
	protected TweenParams mParams;

    public ETweens EaseType { get { return mParams.Ease; } }
	public TweenMode Mode { get { return mParams.Mode; } }
    public float Duration { get { return mParams.Duration; } }
	/// <summary>
	/// Counts only the playing span, so it exceeds Duration during the start delay and goes
	/// negative during the end delay.
	/// </summary>
	public float RemainingTime
    {
	    get { return IsTweening() ? mParams.Duration - (mElapsedTime - mParams.StartDelay) : 0f; }
    }

	/// <summary>
	/// Unlike Stop, this also moves elapsed time to the end, so progress queries read as finished;
	/// no callback is raised.
	/// </summary>
	public void InterruptTween()
	{
		mCurrentState = State.Stopped;
		mElapsedTime = mTotalDuration;
	}

	public bool IsTweening()
	{
		return mCurrentState != State.Stopped;
	}

	protected Tween ()
	{}

	/// <summary>
	/// Keeps the current interpolator when it already handles the ease, and for an AnimationCurve
	/// ease swaps in only the new curve. Otherwise it takes one from CreateInterpolator, which
	/// hands out shared instances for the built-in eases.
	/// </summary>
	protected void UpdateInterpolator()
	{
		if(mInterpolator == null || !mInterpolator.IsSuitableEaseType(mParams.Ease))
		{
			mInterpolator = (mParams.Ease != ETweens.AnimationCurve)? TweenInterpolator.CreateInterpolator(mParams.Ease) : TweenInterpolator.CreateInterpolator(mParams.AnimationCurve);
		}
		else if(mParams.Ease == ETweens.AnimationCurve)
		{
			((AnimationCurveTween)mInterpolator).ReplaceCurve(mParams.AnimationCurve);
		}
	}

	/// <summary>
	/// Several handlers for one type chain into a single delegate and run in the order they were
	/// added.
	/// </summary>
	public void AddCallback( Action callback, TweenCallbackType type)
	{
		if (!mCallback.ContainsKey(type))
        {
            mCallback.Add(type, callback);
        }
		else
        {
            mCallback[type] += callback;
        }                
	}

	public void RemoveCallback( Action callback, TweenCallbackType type)
	{
		if(!mCallback.ContainsKey(type))
        {
            return;
        }
            
        mCallback[type] -= callback;
	}

	public void Stop()
	{
		mCurrentState = State.Stopped;
	}

	/// <summary>
	/// Progress is clamped to 0..1 and turned back into time on the playing span, because the
	/// interpolator works on elapsed time and duration.
	/// </summary>
	public float EvaluateT(float progress)
	{
		return mInterpolator.GetT(mParams.Duration * Mathf.Clamp01(progress), mParams.Duration, mParams.Ease);
	}

	public float CurrentT()
	{
		return (mElapsedTime - mParams.StartDelay) / mParams.Duration;
	}

	/// <summary>
	/// Samples the eased fraction every 0.02 s across the duration and returns the largest change
	/// between neighbouring samples, so the result is per 0.02 s step, not per second. A step past
	/// the end is clamped to sample the end itself, and a zero duration runs no steps and gives 0.
	/// </summary>
	public float GetMaxTSlope()
	{
		float previous = mInterpolator.GetT(0,mParams.Duration, mParams.Ease);
		float maximumOffset = 0;

		const float kInterval = 0.02f;
		for(float i=kInterval; i < mParams.Duration+kInterval; i+=kInterval)
		{
			float current = mInterpolator.GetT(Mathf.Min(i,mParams.Duration), mParams.Duration, mParams.Ease);
			float offset = Mathf.Abs(previous - current);
			if(offset > maximumOffset)
			{
				maximumOffset = offset;
			}
			previous = current;
		}
		return maximumOffset;
	}
}
