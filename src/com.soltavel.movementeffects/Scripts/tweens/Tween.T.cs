/*
 * Typed tween driver that keeps start, end, current and previous values and advances them by
 * elapsed time. Each TweenValue call adds time, and UpdateTweenValue picks the start-delay,
 * playing or end-delay phase. Once the total duration is passed, FinishTween snaps to the end
 * value and either stops or marks the loop finished. The next call then runs HandleTweenLoop,
 * which swaps the ends or rewinds, carrying the overtime over. Subclasses supply EvaluateValue and
 * GetOffset, and callbacks in the base dictionary fire at start, after the start delay, before the
 * end delay and at finish.
 */
using System;
using UnityEngine;

public abstract class Tween<T> : Tween
{
	protected T mStart;
	protected T mEnd;
	protected T mPreviousValue;
	protected T mCurrentValue;

	public T Start { get { return mStart; } }
	public T End { get { return mEnd; } }
    public T CurrentValue { get { return mCurrentValue; } }
    public T PreviousValue { get { return mPreviousValue; } }

	/// <summary>
	/// Time past the total duration on the frame the tween finished; the next loop or ping-pong
	/// pass starts at this elapsed time, so overshoot is kept. Example: total 1.0, elapsed 1.03
	/// gives 0.03.
	/// </summary>
	private float mOvertime;
	public float Overtime { get { return mOvertime; } }

	public abstract T GetOffset();
	public abstract T EvaluateValue(float progress);

    /// <summary>
    /// Start and end are set first, so the restart inside the parameter call resets the current
    /// value to this start.
    /// </summary>
    protected Tween (T start, T end, TweenParams tParams)
	{
		ChangeTweenParameters(start, end);
		ChangeTweenParameters(tParams);
	}

    /// <summary>
    /// Ease is written into both parameter sets before the timing overload runs, because that
    /// overload commits mParams as the new original. Mode and curve keep their default values.
    /// </summary>
    protected Tween (T start, T end, ETweens easeType, float duration, float startDelay = 0, float endDelay = 0)
	{
		mOriginalParams.Ease = easeType;
		mParams.Ease = easeType;
		ChangeTweenParameters(start, end, duration, startDelay, endDelay);
	}

	/// <summary>
	/// Both the working and the original copy are replaced, because RestartTween copies the
	/// original back over the working set. The interpolator is refreshed to match the new ease.
	/// </summary>
	public void ChangeTweenParameters(TweenParams tParams)
	{
		mOriginalParams = tParams;
		mParams = tParams;
		UpdateInterpolator();
		RestartTween();
		mTotalDuration = tParams.TotalDuration;
	}

	/// <summary>
	/// Resets the current value to start and rewinds elapsed time to zero. It also restores mParams
	/// from the original copy, which discards any ease or delay inversions made by ping-pong.
	/// </summary>
	public void ChangeTweenParameters ( T start, T end)
	{
		mStart = start;
		mEnd = end;
		mCurrentValue = start;
		RestartTween();
	}

	public void ChangeTweenParameters( T start, T end, TweenParams tParams)
	{
		ChangeTweenParameters(tParams);
		ChangeTweenParameters(start, end);
	}

	/// <summary>
	/// Retargets from wherever the tween is now, so a moving value continues without jumping back.
	/// </summary>
	public void ChangeTweenParameters( T end)
	{
		ChangeTweenParameters(mCurrentValue, end);
	}

	public void ChangeTweenParameters( T end, TweenParams tParams)
	{
		ChangeTweenParameters(mCurrentValue, end, tParams);
	}

    /// <summary>
    /// Edits the working set and then commits it as the new original; mode, ease and curve are
    /// kept.
    /// </summary>
    public void ChangeTweenParameters ( float duration, float startDelay = 0, float endDelay = 0)
	{
		mParams.Duration = duration;
		mParams.StartDelay = startDelay;
		mParams.EndDelay = endDelay;
		ChangeTweenParameters(mParams);
	}

    public void ChangeTweenParameters (T start, T end, float duration, float startDelay = 0, float endDelay = 0)
	{
		ChangeTweenParameters(duration, startDelay, endDelay);
		ChangeTweenParameters(start, end);
	}

    public void ChangeTweenParameters (T end, float duration, float delay = 0)
	{
		ChangeTweenParameters(mCurrentValue, end, duration, delay, 0);
	}

	/// <summary>
	/// Swaps the ends and starts again from startTime, the overtime left from the last pass. Unlike
	/// RestartTween it keeps mParams, so an inverted ease and swapped delays survive.
	/// </summary>
	private void PingPongTween( float startTime)
	{
		T tm = mStart;
		mStart = mEnd;
		mEnd = tm;
		mElapsedTime = startTime;
		mCurrentValue = mStart;
		mPreviousValue = mStart;
		StartTween();
	}

	public void InvertInterpolator()
	{
		mParams.Ease = mInterpolator.GetInvert(mParams.Ease);
	}

	public void InvertDelays()
	{
		float tm = mParams.StartDelay;
		mParams.StartDelay = mParams.EndDelay;
		mParams.EndDelay = tm;
	}

	/// <summary>
	/// Reverses direction mid-flight by mirroring elapsed time so the same share of time remains.
	/// Example: total 2, elapsed 0.5 becomes 1.5; with a linear ease and the ends swapped, the
	/// value stays where it was.
	/// </summary>
	public void InvertTween()
	{
		T tm = mStart;
		mStart = mEnd;
		mEnd = tm;
		mPreviousValue = mCurrentValue;
		mElapsedTime = mTotalDuration - mElapsedTime;
		InvertDelays();
		mCurrentValue = EvaluateValue(CurrentT());
		StartTween();
	}

	public T TweenValue()
	{
		return TweenValue(Time.deltaTime);
	}

	/// <summary>
	/// PreviousValue is captured first so GetOffset reports this call's change. A tween marked
	/// FinishedLoop is rewound here, at the start of the next call, so the frame that finished
	/// still returns the end value. Once stopped, the last value is returned unchanged.
	/// </summary>
	public T TweenValue(float deltaTime)
	{
		mPreviousValue = mCurrentValue;
		if (mCurrentState == State.FinishedLoop)
		{
			HandleTweenLoop();
		}
		if (mCurrentState == State.Stopped) return mCurrentValue;
		if (mElapsedTime < mTotalDuration)
		{
			mElapsedTime += deltaTime;
			UpdateTweenValue();
		}
		else
		{
			FinishTween();
		}

		return mCurrentValue;
	}

	private void UpdateTweenValue()
	{
		if (mElapsedTime >= mTotalDuration)
		{
			FinishTween();
			return;
		}

		// At exactly the start delay this branch does not match, so the start-delay branch below
		// handles it.
		if (mElapsedTime > mParams.StartDelay && mElapsedTime < mParams.StartDelay + mParams.Duration)
		{
			// Maps elapsed time into 0..1 of the playing span. Example: start delay 0.5, duration
			// 2, elapsed 1.5 gives progress 0.5.
			mCurrentValue = EvaluateValue((mElapsedTime - mParams.StartDelay) / mParams.Duration);
			if (mCurrentState != State.Playing)
			{
				// PostStartDelay fires only on entering the playing phase; the state guard blocks
				// repeats.
				NotifyListeners(TweenCallbackType.PostStartDelay);
				mCurrentState = State.Playing;
			}
		}
		else if (mParams.EndDelay > 0 && mElapsedTime >= mParams.StartDelay + mParams.Duration)
		{
			// During the end delay the value is held at the end.
			mCurrentValue = EvaluateValue(1);
			if (mCurrentState != State.Delaying)
			{
				NotifyListeners(TweenCallbackType.PreEndDelay);
				mCurrentState = State.Delaying;
			}
		}
		else if(mParams.StartDelay > 0 &&  mElapsedTime <= mParams.StartDelay)
		{
			// Still in the start delay, so the value is held at start and no callback is raised.
			mCurrentValue = mStart;
			if(mCurrentState != State.Delaying)
			{
				mCurrentState = State.Delaying;
			}
		}
	}

	/// <summary>
	/// PingPongSymmetric also flips the ease and swaps the delays, so the return pass mirrors the
	/// outward one in time. Plain PingPong replays the same ease in the reverse direction. Loop
	/// rewinds through SetStartAt, so the ends are not swapped and mParams is not restored.
	/// </summary>
	private void HandleTweenLoop()
	{
		switch (mParams.Mode)
		{
		case TweenMode.Once:
			mCurrentState = State.Stopped;
			break;
		case TweenMode.PingPong:
			PingPongTween(mOvertime);
			mCurrentState = State.None;
			break;
		case TweenMode.PingPongSymmetric:
			InvertInterpolator();
			InvertDelays();
			PingPongTween(mOvertime);
			mCurrentState = State.None;
			break;
		case TweenMode.Loop:
			SetStartAt(mOvertime);
			mCurrentState = State.None;
			break;
		default: mCurrentState = State.None; break;
		}
	}

	private void SetStartAt(float time)
	{
		mElapsedTime = time;
		StartTween();
	}

	public void RestartTween()
	{
		RestartTween(0f);
	}

	public void RestartTween(float time)
	{
		mParams = mOriginalParams;
		mCurrentValue = mStart;
		SetStartAt(time);
	}

	/// <summary>
	/// A zero total duration stops at once; otherwise the state is None until UpdateTweenValue
	/// picks a phase.
	/// </summary>
	public virtual void StartTween()
	{
		mCurrentState = mParams.TotalDuration > 0 ? State.None : State.Stopped;
		mOvertime = 0;
		NotifyListeners(TweenCallbackType.Start);
	}

	/// <summary>
	/// Snaps to the end value and stores how far elapsed overshot the total before clamping it.
	/// PreEndDelay is raised here only when there is no end delay. With an end delay, that callback
	/// comes from UpdateTweenValue when a frame lands inside the delay.
	/// </summary>
	public virtual void FinishTween()
	{
		mCurrentValue = EvaluateValue(1);
		mOvertime = mElapsedTime - mTotalDuration;
		mElapsedTime = mTotalDuration;
		switch (Mode)
		{
		case TweenMode.Once:
			mCurrentState = State.Stopped;
			break;
		case TweenMode.PingPong: 
		case TweenMode.Loop: 
        case TweenMode.PingPongSymmetric: 
            mCurrentState = State.FinishedLoop;
            break;
		}
		if (mParams.EndDelay == 0) NotifyListeners(TweenCallbackType.PreEndDelay);
		NotifyListeners(TweenCallbackType.Finish);
	}

	/// <summary>
	/// Missing keys are skipped. The null check covers a type whose handlers were all removed,
	/// which leaves a null delegate.
	/// </summary>
	private void NotifyListeners(TweenCallbackType type)
	{
		Action temporaryAction;
	    if (mCallback.TryGetValue(type, out temporaryAction))
        {
            temporaryAction?.Invoke();
        }
	}

	/// <summary>
	/// t is a fraction of the total including delays, but the value is evaluated on the playing
	/// span, and EvaluateT clamps progress to 0..1. Example: start delay 1, duration 2, total 3, t
	/// 0.5 gives elapsed 1.5 and progress 0.25.
	/// </summary>
	public void SetProgress(float t )
	{
		mElapsedTime = mTotalDuration * t;
		mCurrentValue = EvaluateValue((mElapsedTime - mParams.StartDelay) / mParams.Duration);
	}

	/// <summary>
	/// Not clamped: negative during the start delay and above 1 in the end delay; a zero duration
	/// divides by zero.
	/// </summary>
	public float GetProgress()
	{
		return (mElapsedTime - mParams.StartDelay) / mParams.Duration;
	}
}
