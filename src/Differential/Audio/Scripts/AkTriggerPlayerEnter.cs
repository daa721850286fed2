/*
 * Fires the inherited trigger delegate with the object of any Player-tagged collider that enters
 * this trigger.
 */
using UnityEngine;

public class AkTriggerPlayerEnter : AkTriggerBase
{
	void OnTriggerEnter(Collider in_other)
	{
		if (in_other.CompareTag("Player") && triggerDelegate != null)
		{
			triggerDelegate(in_other.gameObject);
		}
	}
}
