/*
 * Tells wind-triggered objects when they enter or leave this trigger. While they are inside, their
 * OnWindDisabled callback is registered with the sibling disable notifier, so they also hear when
 * this wind is disabled.
 */
using UnityEngine;

public class ApplyWindForce : MonoBehaviour
{
	private OnDisableNotifier mDisableNotifier;

	private void Awake()
	{
		mDisableNotifier = this.GetComponentWithAssert<OnDisableNotifier>();
	}

	private void OnTriggerEnter(Collider other)
	{
		ITriggeredByWind windEmitter = other.gameObject.GetComponent<ITriggeredByWind>();

		if(windEmitter != null)
		{
			windEmitter.OnWindEnterTrigger(transform);
			mDisableNotifier.Subscribe(windEmitter.OnWindDisabled);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		ITriggeredByWind windEmitter = other.gameObject.GetComponent<ITriggeredByWind>();

		if (windEmitter != null)
		{
			windEmitter.OnWindExitTrigger(transform);
			mDisableNotifier.Unsubscribe(windEmitter.OnWindDisabled);
		}
	}
}
