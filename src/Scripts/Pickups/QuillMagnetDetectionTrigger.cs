/*
 * Holds references from a quill's magnet detection trigger to its RigidbodyMover and QuillPickup,
 * and in Awake caches the pickup's OnDisableNotifier, asserting that it is present.
 */
using UnityEngine;

public class QuillMagnetDetectionTrigger : MonoBehaviour {

	[Tooltip("The quill's RigidbodyMover component")]
	public RigidbodyMover RigidbodyMover;
	public QuillPickup QuillPickup;
	public OnDisableNotifier OnDisableNotifier { get; private set; }

	void Awake() {
		OnDisableNotifier = QuillPickup.GetComponentWithAssert<OnDisableNotifier>();
	}
	
}
