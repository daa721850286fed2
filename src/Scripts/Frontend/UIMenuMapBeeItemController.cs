/*
 * Animates a bee that circles a map target and then flies to the next one. Initialise shows the
 * bee, stores the targets and the delegate, and starts circling target 0. Update keeps orbiting
 * until TotalRotationTime of unscaled time has passed, then reports OnRotationFinished and
 * disables itself. TweenBeeToTarget flies the bee from its current position to the next target at
 * BeeTweenSpeed. OnTweenFinished advances the target index, hides the bee and notifies the
 * delegate, and InitRotation restarts circling around the new current target.
 */
using UnityEngine;

public class UIMenuMapBeeItemController : UIViewController, IUITweenControllerDelegate
{
	public UIImageController BeeSprite;

	public UIElementTween ElementTween;

	public TweenParams BeeTweenParams;

	public float BeeTweenSpeed;

	public AK.Wwise.Event AKBeeRotateStart;

	public AK.Wwise.Event AKBeeTweenStart;

	public AK.Wwise.Event AKBeeTweenFinish;

	public float RotateSpeed;

	public float RotateDistance;

	public float TotalRotationTime;

	private IUIBeeTweenDelegate mTweenControllerDelegate;

	private Transform[] mTargetTransforms;

	private Vector3 mRotateAroundPosition;

	private float mCurrentRotationTime;

	private float mStartRotationRadians;

	private int mTargetnumber;

	private bool mTweening;

	protected override void Awake()
	{
		base.Awake();
		ElementTween = this.GetComponentWithAssert<UIElementTween>();
		// The element tween stays off until TweenBeeToTarget initialises a move.
		ElementTween.enabled = false;
	}

	private void Update()
	{
		if (mCurrentRotationTime < TotalRotationTime)
		{
			RotateTargetPlatform();
			return;
		}
		// Reached only once per rotation, because the component disables itself straight
		// afterwards; InitRotation enables it again.
		mTweenControllerDelegate.OnRotationFinished(mTargetnumber);
		base.enabled = false;
	}

	private void RotateTargetPlatform()
	{
		// The angle grows by RotateSpeed radians per second from mStartRotationRadians, placing
		// the bee on a circle of radius RotateDistance in the local XY plane.
		Vector3 offset = new Vector3(Mathf.Cos(mStartRotationRadians + mCurrentRotationTime * RotateSpeed), Mathf.Sin(mStartRotationRadians + mCurrentRotationTime * RotateSpeed), 0f) * RotateDistance;
		base.transform.localPosition = mRotateAroundPosition + offset;
		// Unscaled time keeps the orbit moving even when Time.timeScale is 0.
		mCurrentRotationTime += Time.unscaledDeltaTime;
	}

	public void Initialise(IUIBeeTweenDelegate tweenControllerDelegate, Transform[] Targets)
	{
		Show(immediate: true);
		mTweenControllerDelegate = tweenControllerDelegate;
		mTargetTransforms = Targets;
		mTargetnumber = 0;
		InitRotation();
		// Needs at least two targets. The orbit starts at right angles to the line from target 1
		// to target 0. For example, a delta of (1,0) gives (0,-1), so the start angle is -π/2.
		Vector3 targetDelta = mTargetTransforms[mTargetnumber].localPosition - mTargetTransforms[mTargetnumber + 1].localPosition;
		Vector3 perpendicular = new Vector2(targetDelta.y, 0f - targetDelta.x);
		mStartRotationRadians = Mathf.Atan2(perpendicular.y, perpendicular.x);
	}

	public void UpdateTweenRange()
	{
		if (mTweening)
		{
			ElementTween.UpdatePositionTweenRange(mTargetTransforms[mTargetnumber].localPosition, mTargetTransforms[mTargetnumber + 1].localPosition);
		}
	}

	public void InitRotation()
	{
		base.enabled = true;
		mCurrentRotationTime = 0f;
		mRotateAroundPosition = mTargetTransforms[mTargetnumber].localPosition;
		AKBeeRotateStart.Post(base.gameObject);
	}

	public void TweenBeeToTarget(Transform startingPositionTransform)
	{
		ElementTween.Initialise(this);
		mTweening = true;
		// The current target slot is replaced by a transform at the bee's position, so
		// UpdateTweenRange restarts from where the bee left its orbit.
		startingPositionTransform.localPosition = base.transform.localPosition;
		mTargetTransforms[mTargetnumber] = startingPositionTransform;
		// The duration is distance divided by speed; for example, 200 units at 100 per second
		// takes 2 seconds.
		BeeTweenParams.Duration = Vector3.Distance(base.transform.localPosition, mTargetTransforms[mTargetnumber + 1].localPosition) / BeeTweenSpeed;
		ElementTween.SetPositionTween(base.transform.localPosition, mTargetTransforms[mTargetnumber + 1].localPosition, BeeTweenParams);
	}

	public void OnTweenFinished(UIElementTween beeTween)
	{
		mTargetnumber++;
		mTweenControllerDelegate.OnTweenFinished();
		Hide(true);
		mTweening = false;
		AKBeeTweenFinish.Post(base.gameObject);
	}

	public void OnTweenStart(UIElementTween beeTween)
	{
		AKBeeTweenStart.Post(base.gameObject);
	}
}
