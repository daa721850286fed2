/// <summary>
/// Registers with the LayleeBellTracker from Awake to OnDestroy. It dispatches
/// LayleeBellTriggeredEvent on its own dispatcher whenever a collider with a PickupCollectTrigger
/// enters its trigger.
/// </summary>
public class LayleeBell : UnityEngine.MonoBehaviour
{
	public class LayleeBellTriggeredEvent : EventParams
	{
	}

	public class CheckLayleeBellTriggeredEvent : CheckEventDispatcherEvent<LayleeBell.LayleeBellTriggeredEvent>
	{
	}

	private ObjectEventDispatcher mObjectEventDispatcher;

	/// <summary>
	/// A single event instance is reused for every dispatch.
	/// </summary>
	private LayleeBellTriggeredEvent mLayleeBellTriggeredEvent = new LayleeBellTriggeredEvent();

	private void Awake()
	{
		mObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
		DestroyableMonoBehaviourSingleton<LayleeBellTracker>.instance.RegisterComponent(this);
	}

	private void OnDestroy()
	{
		// Checked with exists, so teardown after the tracker is gone does not touch instance.
		if (DestroyableMonoBehaviourSingleton<LayleeBellTracker>.exists)
		{
			DestroyableMonoBehaviourSingleton<LayleeBellTracker>.instance.UnregisterComponent(this);
		}
	}

	public void OnTriggerEnter(UnityEngine.Collider collider)
	{
		PickupCollectTrigger component = collider.GetComponent<PickupCollectTrigger>();
		if ((bool)component)
		{
			mObjectEventDispatcher.Dispatch(mLayleeBellTriggeredEvent);
		}
	}
}
