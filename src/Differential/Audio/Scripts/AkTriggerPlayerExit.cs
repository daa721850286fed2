using System.Collections.Generic;
using UnityEngine;

// Player exit trigger is setup so that the player triggering the exit doesn't have to be a rigidbody 
// and instead just needs a collider (which it should have anyway as this is Unity...)
public class AkTriggerPlayerExit : AkTriggerBase
{
	private List<OnDisableNotifier> mOnDisableNotifiers = new List<OnDisableNotifier>(1);

	private void OnTriggerEnter(Collider other)
	{
		if (!other.CompareTag("Player"))
		{
			return;
		}

		// Subscribing means a Player that is disabled while inside still fires the delegate,
		// through OnObjectDisabled.
		OnDisableNotifier notifier = other.GetComponentWithAssert<OnDisableNotifier>();

		notifier.Subscribe(OnObjectDisabled);
		mOnDisableNotifiers.Add(notifier);
	}

	private void OnDisable()
	{
        // While paused, the subscriptions are kept, so disabling during a pause does not drop
        // tracked Players.
        if (Singleton<PauseController>.instance.IsPaused) { return; }
		// If we get disabled then we no longer want to listen for things becoming disabled
		// as we'll start falsly triggering...
		for (int i = 0; i < mOnDisableNotifiers.Count; i++)
		{
			mOnDisableNotifiers[i].Unsubscribe(OnObjectDisabled);
		}
		mOnDisableNotifiers.Clear();
	}

	private void OnObjectDisabled(OnDisableNotifier onDisableNotifier)
	{
		if (triggerDelegate != null)
		{
			triggerDelegate(onDisableNotifier.gameObject);
		}

		// Each enter adds one subscription and one list entry, and both are undone here or on
		// exit.
		onDisableNotifier.Unsubscribe(OnObjectDisabled);

		mOnDisableNotifiers.Remove(onDisableNotifier);
	}

	private void OnTriggerExit(Collider in_other)
	{
		if (!in_other.CompareTag("Player"))
		{
			return;
		}

		if (triggerDelegate != null)
		{
			triggerDelegate(in_other.gameObject);
		}

		OnDisableNotifier onDisableNotifier = in_other.GetComponentWithAssert<OnDisableNotifier>();
		onDisableNotifier.Unsubscribe(OnObjectDisabled);

		mOnDisableNotifiers.Remove(onDisableNotifier);
	}
}
