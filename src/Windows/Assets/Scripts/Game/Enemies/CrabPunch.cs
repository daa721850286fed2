/*
 * Tracks which solid player or throwable colliders are inside the punch trigger; HasToPunch
 * reports whether any are. Each tracked object's OnDisableNotifier is subscribed, so its entry
 * drops out when that object is disabled. The set is emptied on enable and whenever a
 * PlayerKilledEvent arrives. SetEnable and Enabled switch and read the trigger collider itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrabPunch : EnemyExtension<CrabController>, ITriggerEventReceiver<CrabPunchTriggerEventSender, CrabPunch>
{
	public CrabPunchTriggerEventSender PunchTrigger;

	public bool HasToPunch
	{
		get { return mHasToPunchList.Count > 0; }
	}

	public bool Enabled
	{
		get { return PunchTrigger.Collider.enabled; }
	}

	/// <summary>
	/// A set, so repeated enter events for one object keep a single entry.
	/// </summary>
	private HashSet<GameObject> mHasToPunchList = new HashSet<GameObject>();
	private System.Action<OnDisableNotifier> mOnPunchableDisablerCallback;

	protected override void Awake()
	{
		base.Awake();

		// Caching one delegate avoids a new allocation on each Subscribe or Unsubscribe and gives
		// both calls the same object.
		mOnPunchableDisablerCallback = OnPunchableDisabled;
	}

	void OnEnable()
	{
		if (Singleton<PauseController>.instance.IsPaused)
			return;

		EventDispatcher<PlayerKilledEvent>.Subscribe(OnPlayerKilled);

		StopPunchingAll();
	}
	
	void OnDisable()
	{
		if (Singleton<PauseController>.instance.IsPaused)
			return;

		EventDispatcher<PlayerKilledEvent>.Unsubscribe(OnPlayerKilled);
	}

	void OnDestroy()
	{
		EventDispatcher<PlayerKilledEvent>.Unsubscribe(OnPlayerKilled);
	}

	void OnPlayerKilled(PlayerKilledEvent ev)
	{
		StopPunchingAll();
	}

	public void OnTriggerEnterEvent(Collider collider, CrabPunchTriggerEventSender sender)
	{
		if (IsValidPunchable(collider))
		{
			OnDisableNotifier disableNotifier = collider.GetComponentWithAssert<OnDisableNotifier>();
			disableNotifier.Subscribe(mOnPunchableDisablerCallback);
			mHasToPunchList.Add(collider.gameObject);
		}
	}

	public void OnTriggerExitEvent(Collider collider, CrabPunchTriggerEventSender sender)
	{
		if (IsValidPunchable(collider))
		{
			OnDisableNotifier disableNotifier = collider.GetComponentWithAssert<OnDisableNotifier>();
			StopPunching(disableNotifier);
		}
	}

	bool IsValidPunchable(Collider collider)
	{
		return (collider.CompareTag(Tags.TagPlayer) || collider.CompareTag(Tags.TagThrowable)) && !collider.isTrigger;
	}
	
	void StopPunching(OnDisableNotifier disableNotifier)
	{
		disableNotifier.Unsubscribe(mOnPunchableDisablerCallback);
		mHasToPunchList.Remove(disableNotifier.gameObject);
	}

	void StopPunchingAll()
	{
		// Each object is unsubscribed first and the set is cleared after the loop, since removing
		// from a HashSet while enumerating it throws.
		foreach(GameObject punchable in mHasToPunchList)
		{
			OnDisableNotifier disableNotifier = punchable.GetComponentWithAssert<OnDisableNotifier>();
			disableNotifier.Unsubscribe(mOnPunchableDisablerCallback);
		}
		mHasToPunchList.Clear();
	}

	void OnPunchableDisabled(OnDisableNotifier disableNotifier)
	{
		StopPunching(disableNotifier);
	}

	public void SetEnable(bool enabled)
	{
		PunchTrigger.Collider.enabled = enabled;
	}
}
