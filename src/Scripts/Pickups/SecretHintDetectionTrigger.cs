/*
 * Exposes an OnDisableNotifier reference set in the inspector.
 */
using UnityEngine;

public class SecretHintDetectionTrigger : MonoBehaviour {

    public OnDisableNotifier OnDisableNotifier;

	void Awake () {
	}
	
}
