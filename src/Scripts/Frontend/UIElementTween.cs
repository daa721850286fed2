using UnityEngine;

public class UIElementTween : MonoBehaviour
{
	private IUITweenControllerDelegate mTweenControllerDelegate;
	private bool mUnscaled;
	private bool mHasStarted;

	private TweenFloat mPositionTween;
	private Vector3 mPositionStart;
	private Vector3 mPositionEnd;

	private TweenFloat mScaleTween;
	private Vector3 mScaleStart;
	private Vector3 mScaleEnd;

	protected virtual void Awake()
	{
		enabled = false;
	}

	public void Initialise(IUITweenControllerDelegate tweenControllerDelegate, bool unscaled = false)
	{
		mTweenControllerDelegate = tweenControllerDelegate;
		mUnscaled = unscaled;
		mHasStarted = false;
		mPositionTween = null;
		mScaleTween = null;
	}

	public void SetPositionTween(Vector3 start, Vector3 end, TweenParams tweenParams)
	{
		mPositionStart = start;
		mPositionEnd = end;
		mPositionTween = new TweenFloat(0f, 1f, tweenParams);
		transform.localPosition = start;
		StartTweening();
	}

	public void UpdatePositionTweenRange(Vector3 start, Vector3 end)
	{
		mPositionStart = start;
		mPositionEnd = end;
	}

	public void SetScaleTween(Vector3 start, Vector3 end, TweenParams tweenParams)
	{
		mScaleStart = start;
		mScaleEnd = end;
		mScaleTween = new TweenFloat(0f, 1f, tweenParams);
		transform.localScale = start;
		StartTweening();
	}

	public void ForceStop()
	{
		mPositionTween = null;
		mScaleTween = null;
		enabled = false;
	}

	private void StartTweening()
	{
		enabled = true;
		if (!mHasStarted)
		{
			mHasStarted = true;
			if (mTweenControllerDelegate != null)
			{
				mTweenControllerDelegate.OnTweenStart(this);
			}
		}
	}

	private void Update()
	{
		float deltaTime = mUnscaled ? Time.unscaledDeltaTime : Time.deltaTime;
		bool isTweening = false;

		if (mPositionTween != null)
		{
			transform.localPosition = Vector3.LerpUnclamped(mPositionStart, mPositionEnd, Step(mPositionTween, deltaTime));
			isTweening |= mPositionTween.IsTweening();
		}

		if (mScaleTween != null)
		{
			transform.localScale = Vector3.LerpUnclamped(mScaleStart, mScaleEnd, Step(mScaleTween, deltaTime));
			isTweening |= mScaleTween.IsTweening();
		}

		if (!isTweening)
		{
			OnTweenFinished();
		}
	}

	private static float Step(TweenFloat tween, float deltaTime)
	{
		if (!tween.IsTweening() || tween.Duration <= 0f)
		{
			tween.Stop();
			return 1f;
		}
		return tween.TweenValue(deltaTime);
	}

	protected virtual void OnTweenFinished()
	{
		mPositionTween = null;
		mScaleTween = null;
		enabled = false;

		if (mTweenControllerDelegate != null)
		{
			mTweenControllerDelegate.OnTweenFinished(this);
		}
	}
}
