using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A type of trigger that uses Start() and OnEnable() callbacks to keep
/// track of whether the player is inside, in addition to the Enter/Exit
/// callbacks.
/// Information on possible causes for Enter/Exit callbacks:
/// https://docs.unity3d.com/ScriptReference/Collider.OnTriggerEnter.html
/// </summary>
internal class ChildTriggerVolume : MonoBehaviour
{
	#region Private members

	/// <summary>
	/// Set by Enter/Exit and by the OnEnable overlap query. Cleared on disable and when the
	/// player's notifier reports it was disabled.
	/// </summary>
	private bool mPlayerInside;

	private Collider mCollider;

	private Collider mPlayerCollider;

	private Action<OnDisableNotifier> mOnDisableNotifierCallback;

	private List<OnDisableNotifier> mDisableNotifiers = new List<OnDisableNotifier>();

	private SphereCollider mSphereCollider;

	private BoxCollider mBoxCollider;

	private LayerMask mPlayerLayerMask;

	// This is used for the OnEnable call.
	private static Collider[] mColliders = new Collider[1];

	#endregion

	#region Unity methods

	private void Start()
	{
		mOnDisableNotifierCallback = OnObjectDisabled;

		mCollider = this.GetComponentWithAssert<Collider>();

		// We get a warning if we try getting the player collider during awake and the player doesn't exist.
		// Using Start works fine though.
		var player = PlayerManager.instance.GetPlayer();
		// With no player, mPlayerCollider stays null and Enter/Exit never match it.
		if (player != null)
			mPlayerCollider = PlayerManager.instance.GetPlayer().GetComponent<CapsuleCollider>();

		mSphereCollider = mCollider as SphereCollider;
		mBoxCollider = mCollider as BoxCollider;

		// Turns the layer index into a bit mask. For example, layer 8 gives 256.
		mPlayerLayerMask = 1 << LayerMask.NameToLayer("Player");
	}

	private void OnTriggerEnter(Collider other)
	{
		var triggerHitInfo = new TriggerHitInfo
			{
				trigger = mCollider,
				other = other,
			};

		if (other == mPlayerCollider)
		{
			mPlayerInside = true;
		}

		EventDispatcher<ChildTriggerEnteredEvent>.Dispatch(new ChildTriggerEnteredEvent(triggerHitInfo));

		// Keep track of objects/players that are inside this trigger
		// and manage callbacks in case the objects are disabled or destroyed.
		var disableNotifier = other.GetComponent<OnDisableNotifier>();
		// An object disabled inside the volume gets no OnTriggerExit, so its notifier is used to
		// report the exit.
		if (disableNotifier)
		{
			mDisableNotifiers.Add(disableNotifier);
			disableNotifier.Subscribe(mOnDisableNotifierCallback);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		var triggerHitInfo = new TriggerHitInfo
			{
				trigger = mCollider,
				other = other,
			};

		if (other == mPlayerCollider)
		{
			mPlayerInside = false;
		}

		var disableNotifier = other.GetComponent<OnDisableNotifier>();
		if (disableNotifier)
		{
			mDisableNotifiers.Remove(disableNotifier);
			disableNotifier.Unsubscribe(mOnDisableNotifierCallback);
		}

		EventDispatcher<ChildTriggerExitedEvent>.Dispatch(new ChildTriggerExitedEvent(triggerHitInfo));
	}

	private void OnObjectDisabled(OnDisableNotifier notifier)
	{
		var triggerHitInfo = new TriggerHitInfo
		{
			trigger = mCollider,
			other = notifier.GetComponent<Collider>(),
		};

		// Normally, we use the OnTriggerExit method to see if the player is leaving the volume,
		// but in the case that the player is disabled, that won't be called.
		if (mPlayerCollider != null && notifier.gameObject == mPlayerCollider.gameObject)
		{
			mPlayerInside = false;
		}

		mDisableNotifiers.Remove(notifier);
		notifier.Unsubscribe(mOnDisableNotifierCallback);

		EventDispatcher<ChildTriggerExitedEvent>.Dispatch(new ChildTriggerExitedEvent(triggerHitInfo));
	}

	#endregion

	/// <summary>
	/// Returns TRUE if the player is currently inside this volume.
	/// </summary>
	public bool IsPlayerInside()
	{
		return mPlayerInside;
	}

	private void OnDisable()
	{
		// Pause-driven disables keep the tracked state and subscriptions.
		if (PauseController.instance.IsPaused)
			return;

		mPlayerInside = false;

		// Exits are not tracked while disabled, so every notifier is dropped.
		for (var i = 0; i < mDisableNotifiers.Count; i++)
		{
			mDisableNotifiers[i].Unsubscribe(mOnDisableNotifierCallback);
		}

		mDisableNotifiers.Clear();
	}

	private void OnEnable()
	{
		if (PauseController.instance.IsPaused)
			return;

		// Is called when the object is enabled. Physics queries may not return colliders if
		// called during Awake().
		// A physics query is called for the player when the trigger is enabled. The reason being that
		// if the player resets within the trigger, we need to manually figure out if they are within the
		// trigger again.

		if (mSphereCollider != null)
		{
			// Only the player layer is queried and triggers are ignored, so any hit means the
			// player.
			var bounds = mSphereCollider.bounds;

			Physics.OverlapSphereNonAlloc(bounds.center,
										  mSphereCollider.radius,
										  mColliders, mPlayerLayerMask, QueryTriggerInteraction.Ignore);
		}
		else if (mBoxCollider != null)
		{
			var bounds = mBoxCollider.bounds;

			Physics.OverlapBoxNonAlloc(bounds.center,
									   mBoxCollider.bounds.extents,
									   mColliders,
									   mBoxCollider.transform.rotation,
									   mPlayerLayerMask, QueryTriggerInteraction.Ignore);
		}

		// A miss leaves the flag as it was. OnDisable has already cleared it unless the game was
		// paused.
		if (mColliders[0] != null)
		{
			// Player is inside trigger.
			mPlayerInside = true;
		}

		// Cleared so a hit cannot carry over to the next instance's query.
		Array.Clear(mColliders, 0, mColliders.Length);
	}
}
