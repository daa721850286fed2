/*
 * Moves a pooled bee to a transition target over a tween and reports its arrival through its own
 * object event dispatcher, reusing a single BeeTransitionEnd instance. The component stays
 * disabled except while a move is running.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Sent on a bee's own dispatcher when a MoveTo finishes, carrying the bee and the target it
/// reached.
/// </summary>
public class BeeTransitionEnd : EventParams
{
	public Bee Bee;
	public IBeeTransitionTarget Target;
}

public class Bee : MonoBehaviour, IResettable
{
	public PoolableGameObject PoolableGameObject { get; private set; }
	public PathFollowerAgent PathFollowerAgent { get; private set; }
	public ObjectEventDispatcher ObjEventDispatcher { get; private set; }
	public TrailRenderer TrailRenderer { get; private set; }

	private Vector3 mInitPos;
	private IBeeTransitionTarget mTarget;
	private TweenFloat mMoveToTween = new TweenFloat();
	private BeeTransitionEnd mMovementEndEvent = new BeeTransitionEnd();

	private void Awake()
	{
		TrailRenderer = this.GetComponentWithAssert<TrailRenderer>();
		PoolableGameObject = this.GetComponentWithAssert<PoolableGameObject>();
		PathFollowerAgent = this.GetComponentWithAssert<PathFollowerAgent>();

		ObjEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();

		mMovementEndEvent.Bee = this;

		// By default off, we only execute when there's a target to transition on
		enabled = false;
	}

	public void DoReset()
	{
		// Dropping the target makes the next Update disable the component, and clearing the trail
		// removes marks left from the previous use of this pooled bee.
		mTarget = null;

		TrailRenderer.Clear();
	}

	private void Update()
	{
		if (mTarget != null && mMoveToTween.IsTweening())
		{
			float progress = mMoveToTween.TweenValue();
			// The target position is read every frame, so a moving target is followed; progress
			// goes from 0 to 1, starting at the position stored in MoveTo.
			transform.position = Vector3.Lerp(mInitPos, mTarget.GetPosition(), progress);
		
			if (!mMoveToTween.IsTweening())
			{
				// End 
				mMovementEndEvent.Target = mTarget;
				ObjEventDispatcher.Dispatch(mMovementEndEvent);
				mTarget = null;

				// Transition ended, no need to update anymore
				enabled = false;
			}
		}
		else
		{
			// No target or no transition running, nothing to update
			enabled = false;
		}
	}

	public void MoveTo(IBeeTransitionTarget target, TweenParams tweenParams)
	{
		mTarget = target;

		mInitPos = transform.position;

		// Disable pathfinding
		PathFollowerAgent.enabled = false;

		// The tween always runs from 0 to 1; only its timing and easing come from the given
		// parameters.
		mMoveToTween.ChangeTweenParameters(0f, 1f, tweenParams);

		// Update
		enabled = true;
	}
}
