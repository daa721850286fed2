/*
 * Drives a view's show, hide and content-update transitions through Animator triggers, with
 * coroutines that wait for flags set by the IUIAnimEventHandler callbacks at the end of each
 * animation state. Without an Animator, show and hide just set the CanvasGroup alpha and finish
 * within the same call. Start forces the initial state immediately; that first transition only
 * sets mHasStartTransitionCompleted, while later ones report shown, hidden, visibility and
 * content-update events to UIViewControllerDelegate. A new show or hide interrupts one in
 * progress, and a completed hide deactivates the GameObject.
 */
using UnityEngine;
using System.Collections;

public class UIViewController : MonoBehaviour, IUIAnimEventHandler
{
	// Event Delegate
	public IUIViewControllerDelegate UIViewControllerDelegate;

	//Animator Hash
	static readonly int mShowAnimHash = Animator.StringToHash("show");
	static readonly int mHideAnimHash = Animator.StringToHash("hide");
	static readonly int mShowImmediateAnimHash = Animator.StringToHash("showImmediate");
	static readonly int mHideImmediateAnimHash = Animator.StringToHash("hideImmediate");
	static readonly int mUpdateAnimHash = Animator.StringToHash("update");
	static readonly int mShowHideSpeedHash = Animator.StringToHash("showHideSpeed");

	static readonly int mShownStateHash = Animator.StringToHash("Shown");
	static readonly int mHiddenStateHash = Animator.StringToHash("Hidden");

	// Component
	Animator mAnimator;
	protected CanvasGroup mCanvasGroup;

	// Display State
	public bool HideOnStart = true;
	public float ShowHideSpeed = 1f;
	private bool mIsShowing = true;
	/// <summary>
	/// False until the first transition after Start has finished, whatever mIsShowing holds.
	/// </summary>
	public bool IsShowing { get { return mHasStartTransitionCompleted && mIsShowing; } }
	public bool IsTransitioning { get { return mShowHideCoroutine != null; } }
	public bool IsVisible { get { return IsShowing || IsTransitioning; } }

	private Coroutine mShowHideCoroutine;
	/// <summary>
	/// Set by DoShow/DoHide when they finish and checked right after StartCoroutine, so a routine
	/// that already completed inside that call is not kept in mShowHideCoroutine, which would leave
	/// IsTransitioning true.
	/// </summary>
	private bool mHasShowHideRoutineEnded;
	private bool mIsShowHideAnimationComplete;

	private Coroutine mUpdateContentCoroutine;
	private bool mIsUpdateContentComplete;
	private bool mHasUpdateContentAnimEventFired;
	private bool mHasStartTransitionCompleted;

	protected virtual void Awake()
	{
		mAnimator = GetComponent<Animator>();
		mCanvasGroup = GetComponent<CanvasGroup>();
	}

	protected virtual void Start()
	{
		if (HideOnStart)
		{
			// immediately force a hide
			mIsShowing = true;
			Hide(true);
		}
		else
		{
			// Set to the opposite of the wanted state so the equality check in Show(bool, bool)
			// does not skip the forced transition.
			mIsShowing = false;
			Show(true);
		}
	}

	public virtual void Show(bool immediate = false)
	{
		// The delegate hears of a show request at once, even when the view was already showing;
		// hides report visibility only after they complete, in OnUIViewHidden.
		Show(true, immediate);
		if (UIViewControllerDelegate != null)
		{
			UIViewControllerDelegate.OnUIViewControllerVisibilityChanged(this);
		}
	}

	public virtual void Hide(bool immediate = false)
	{
		Show(false, immediate);
	}

	private void Show(bool show, bool immediate)
	{
		// Already Did Required Action
		if (mIsShowing == show)
			return;

		// Interrupt Previous Action
		if (mShowHideCoroutine != null)
		{
			// mIsShowing still holds the old direction here, so the triggers reset below belong to
			// the interrupted transition; that routine never reaches its shown/hidden callback or
			// its deactivation step.
			StopCoroutine(mShowHideCoroutine);
			mShowHideCoroutine = null;

			// Cancel Any Exisitng Show or Hide Trigger
			if (mIsShowing)
			{
				ResetShowTriggers();
			}
			else
			{
				ResetHideTriggers();
			}
		}

		mIsShowing = show;

		// Start New Action 
		if (mIsShowing)
		{
			// Unity cannot start a coroutine on an inactive GameObject, so the object is activated
			// before DoShow starts.
			gameObject.SetActive(true);
			mHasShowHideRoutineEnded = false;
			Coroutine routine = StartCoroutine(DoShow(immediate));
			mShowHideCoroutine = mHasShowHideRoutineEnded ? null : routine;
		}
		else
		{
			mHasShowHideRoutineEnded = false;
			Coroutine routine = StartCoroutine(DoHide(immediate));
			mShowHideCoroutine = mHasShowHideRoutineEnded ? null : routine;
		}
	}

	// Update Content
	public void PlayUpdateAnimation()
	{
		if (!mAnimator)
			return;

		mAnimator.ResetTrigger(mUpdateAnimHash);
		// An update still in progress is stopped, but its content event (if not yet fired) and end
		// hook run first, so each started update delivers them once.
		if (mUpdateContentCoroutine != null)
		{
			StopCoroutine(mUpdateContentCoroutine);
			mUpdateContentCoroutine = null;

			FireUpdateContentAnimEvent();
			OnUIViewUpdateContentEnd();
		}

		mUpdateContentCoroutine = StartCoroutine(DoUpdateContent());
	}

	private IEnumerator DoShow(bool immediate)
	{
		if (mAnimator)
		{
			// Checks layer 0 only: the trigger is skipped when the Animator already rests in the
			// Shown state; otherwise the loop waits for OnUIAnimEventStateShown.
			if (mAnimator.IsInTransition(0) || mAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash != mShownStateHash)
			{
				mIsShowHideAnimationComplete = false;
				mAnimator.SetTrigger(immediate ? mShowImmediateAnimHash : mShowAnimHash);
				mAnimator.SetFloat(mShowHideSpeedHash, ShowHideSpeed);
				while (!mIsShowHideAnimationComplete)
				{
					yield return null;
				}
			}
			else
			{
				mIsShowHideAnimationComplete = true;
			}

			// Clears leftover show triggers so an unconsumed trigger cannot replay the show later.
			ResetShowTriggers();
		}
		else
		{
			mCanvasGroup.alpha = 1f;
		}

		mShowHideCoroutine = null;
		mHasShowHideRoutineEnded = true;
		OnUIViewShown();
	}

	private IEnumerator DoHide(bool immediate)
	{
		if (mAnimator)
		{
			// Before the start transition has completed, the hide trigger is always set, even if
			// the Animator already sits in Hidden, so the initial hide waits for
			// OnUIAnimEventStateHidden.
			if (!mHasStartTransitionCompleted || mAnimator.IsInTransition(0) || mAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash != mHiddenStateHash)
			{
				mIsShowHideAnimationComplete = false;
				mAnimator.SetTrigger(immediate ? mHideImmediateAnimHash : mHideAnimHash);
				mAnimator.SetFloat(mShowHideSpeedHash, ShowHideSpeed);
				while (!mIsShowHideAnimationComplete)
				{
					yield return null;
				}
			}
			else
			{
				mIsShowHideAnimationComplete = true;
			}

			ResetHideTriggers();
		}
		else
		{
			mCanvasGroup.alpha = 0f;
		}

		mShowHideCoroutine = null;
		mHasShowHideRoutineEnded = true;
		// The hidden callbacks run before deactivation, while the object is still active.
		OnUIViewHidden();
		gameObject.SetActive(false);
	}

	private IEnumerator DoUpdateContent()
	{
		if (mAnimator)
		{
			mIsUpdateContentComplete = false;
			mHasUpdateContentAnimEventFired = false;
			// Waits for OnUIAnimEventStateUpdatingExit; if the animation never raised its content
			// event, it is raised afterwards, so OnUIViewUpdateContent follows every completed
			// update.
			mAnimator.SetTrigger(mUpdateAnimHash);
			while (!mIsUpdateContentComplete)
			{
				yield return null;
			}

			// Ensure event fires
			FireUpdateContentAnimEvent();
			mUpdateContentCoroutine = null;
			OnUIViewUpdateContentEnd();
		}
		else
		{
			mUpdateContentCoroutine = null;
		}
	}

	// Helpers
	private void ResetShowTriggers()
	{
		mAnimator.ResetTrigger(mShowImmediateAnimHash);
		mAnimator.ResetTrigger(mShowAnimHash);
	}

	private void ResetHideTriggers()
	{
		mAnimator.ResetTrigger(mHideImmediateAnimHash);
		mAnimator.ResetTrigger(mHideAnimHash);
	}

	// Animation State Events
	private void FireUpdateContentAnimEvent()
	{
		// Prevents a second OnUIViewUpdateContent when both the animation event and the fallback
		// call arrive.
		if (!mHasUpdateContentAnimEventFired)
		{
			OnUIAnimEventUpdateContentEvent();
		}
	}

	public void OnUIAnimEventStateShown()
	{
		mIsShowHideAnimationComplete = true;
	}

	public void OnUIAnimEventStateHidden()
	{
		mIsShowHideAnimationComplete = true;
	}

	public void OnUIAnimEventStateUpdateIdle()
	{
		OnUIViewUpdateContentIdle();
	}

	public void OnUIAnimEventStateUpdatingExit()
	{
		mIsUpdateContentComplete = true;
	}

	public void OnUIAnimEventUpdateContentEvent()
	{
		mHasUpdateContentAnimEventFired = true;
		OnUIViewUpdateContent();
	}

	// Show/Hide Events
	protected virtual void OnUIViewShown()
	{
		// The first completion after Start only marks the start transition done, so the forced
		// initial show or hide is not reported to the delegate.
		if (mHasStartTransitionCompleted)
		{
			if (UIViewControllerDelegate != null)
			{
				UIViewControllerDelegate.OnUIViewControllerShown(this);
			}
		}
		else
		{
			mHasStartTransitionCompleted = true;
		}
	}

	protected virtual void OnUIViewHidden()
	{
		if (mHasStartTransitionCompleted)
		{
			if (UIViewControllerDelegate != null)
			{
				UIViewControllerDelegate.OnUIViewControllerHidden(this);
				UIViewControllerDelegate.OnUIViewControllerVisibilityChanged(this);
			}
		}
		else
		{
			mHasStartTransitionCompleted = true;
		}
	}

	// Update Events
	protected virtual void OnUIViewUpdateContentIdle()
	{
	}

	protected virtual void OnUIViewUpdateContent()
	{
		if (UIViewControllerDelegate != null)
		{
			UIViewControllerDelegate.OnUIViewControllerUpdateContent(this);
		}
	}

	protected virtual void OnUIViewUpdateContentEnd()
	{
	}
}
