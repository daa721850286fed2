/*
 * Cross-fades this object's Animator to a state, often copied from another Animator, and during
 * the fade eases the local transform toward that animator or toward a given offset. Each
 * cross-fade sets a timer to the fade duration and enables the component. Update advances the
 * timer in scaled or unscaled time to match the animator's update mode. When the timer finishes,
 * Update clears the targets and disables the component, so IsTransitioning reports whether a fade
 * is running.
 */
using UnityEngine;

/// <summary>
/// A component that lets one animator match the state of another with a cross-fade.
/// </summary>
public class AnimationBlender : MonoBehaviour, IResettable
{
	#region Private members

	private Animator mAnimator;

	private Timer mTransitionTimer = new Timer();

	private bool mIsMatchingLocalTransform;

	private Animator mMatchingAnimator;

	private Vector3? mLocalPositionOffset;

	#endregion

	#region Unity methods

	private void Awake()
	{
		mAnimator = this.GetComponentWithAssert<Animator>();
	}

	private void Start()
	{
		enabled = false;
	}

	private void Update()
	{
		var deltaTime = mAnimator.updateMode == AnimatorUpdateMode.UnscaledTime
		                    ? Time.unscaledDeltaTime
		                    : Time.deltaTime;

		// Zero duration gives progress 1, so the transform snaps in one frame. Otherwise the
		// elapsed fraction is the lerp factor from the current pose: at 0.5 s of a 1 s fade, half
		// the remaining gap is closed that frame.
		var lerpProgress = mTransitionTimer.TimeLimit != 0.0f
			                   ? mTransitionTimer.GetTimeElapsed() / mTransitionTimer.TimeLimit
			                   : 1.0f;

		if (mIsMatchingLocalTransform)
		{
			transform.localPosition = Vector3.Lerp(transform.localPosition, mMatchingAnimator.transform.localPosition, lerpProgress);
			transform.localRotation = Quaternion.Slerp(transform.localRotation, mMatchingAnimator.transform.localRotation, lerpProgress);
		}

		if (mLocalPositionOffset != null)
		{
			transform.localPosition = Vector3.Lerp(transform.localPosition, mLocalPositionOffset.Value, lerpProgress);
		}

		// When the timer's Update returns true, all matching targets are dropped and the component
		// stays disabled until the next cross-fade.
		if (mTransitionTimer.Update(deltaTime))
		{
			mIsMatchingLocalTransform = false;
			mMatchingAnimator = null;
			mLocalPositionOffset = null;
			enabled = false;
		}
	}

	#endregion

	public void DoReset()
	{
		mIsMatchingLocalTransform = false;
		mMatchingAnimator = null;
		mLocalPositionOffset = null;
		enabled = false;
	}

	public void MatchAnimatorInFixedTime(Animator target, float fixedTransitionDuration, int layer, bool matchLocalTransform)
	{
		var animatorStateInfo = target.GetCurrentAnimatorStateInfo(layer);
		// Starts from the target's current state at its elapsed fixed time, so this animator joins
		// the clip at the same point.
		CrossFadeInFixedTime(animatorStateInfo.fullPathHash, fixedTransitionDuration, layer, animatorStateInfo.GetFixedTime());

		mIsMatchingLocalTransform = matchLocalTransform;
		mMatchingAnimator = target;
	}

	public void SnapToAnimator(Animator target, int layer, bool matchLocalTransform)
	{
		var animatorStateInfo = target.GetCurrentAnimatorStateInfo(layer);

		// Snaps at once without starting the timer or enabling Update.
		mAnimator.SnapToStateInFixedTime(animatorStateInfo.fullPathHash, layer, animatorStateInfo.GetFixedTime());

		if (matchLocalTransform)
		{
			transform.localPosition = target.transform.localPosition;
			transform.localRotation = target.transform.localRotation;
		}
	}

	public void CrossFadeInFixedTime(int stateHashName, float fixedTransitionDuration, int layer, float fixedTimeOffset)
	{
		mAnimator.CrossFadeInFixedTime(stateHashName, fixedTransitionDuration, layer, fixedTimeOffset);

		mTransitionTimer.TimeLimit = fixedTransitionDuration;
		mTransitionTimer.ResetAndStartTimer();

		enabled = true;
	}

	public void CrossFadeInFixedTime(int stateHashName, float fixedTransitionDuration, int layer, float fixedTimeOffset, Vector3 localPositionOffset)
	{
		// The offset is stored before the fade starts and eased toward each frame until the timer
		// finishes.
		mLocalPositionOffset = localPositionOffset;
		CrossFadeInFixedTime(stateHashName, fixedTransitionDuration, layer, fixedTimeOffset);
	}

	public bool IsTransitioning()
	{
		return enabled;
	}
}
