/*
 * Turns a TriggerArea's enter and exit notifications into global light-area enter and exit events.
 * Awake fetches the TriggerArea from this object if none is assigned, then subscribes. OnDestroy
 * unsubscribes immediately, and both calls do nothing without a trigger.
 */
using UnityEngine;

public class TriggerLightAreaObserver : MonoBehaviour, ITriggerObserver
{
	public TriggerArea Trigger;


	private void Awake()
	{
		if(!Trigger)
		{
			Trigger = this.GetComponentWithAssert<TriggerArea>();
		}

		Subscribe();
	}

	private void OnDestroy()
	{
		Unsubscribe(true);
	}

	public void OnTriggerAreaEnter()
	{
		EventDispatcher<TriggerLightAreaEnterEvent>.Dispatch();
	}

	public void OnTriggerAreaExit()
	{
		EventDispatcher<TriggerLightAreaExitEvent>.Dispatch();
	}

	public void Unsubscribe(bool immediate)
	{
		if(Trigger)
		{
			Trigger.Unsubscribe(this, immediate);
		}
	}

	public void Subscribe()
	{
		if(Trigger)
		{
			Trigger.Subscribe(this);
		}
	}
}
