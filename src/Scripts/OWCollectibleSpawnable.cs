/*
 * Makes a collectible appear and then become collectible. SpawnCollectible activates it with its
 * collect trigger off and starts its scale tween. With a Rigidbody, it pushes the object up and
 * turns the trigger on after CollectTriggerEnableWait seconds. Without one, it runs up and down
 * tweens and turns the trigger on at the second tween-finish event.
 */
using System.Collections;
using UnityEngine;

public class OWCollectibleSpawnable : MonoBehaviour {
	public GameObject CollectTrigger;
	public SimpleScale CollectibleTweenScale;

	[Header("Rigidbody object")]
	public float CollectibleForceUp;
	public float CollectTriggerEnableWait;

	[Header("Non-Rigidbody object")]
	public SimpleTweener CollectibleTweenUp;
	public SimpleTweener CollectibleTweenDown;

	private ObjectEventDispatcher mObjectEventDispatcher;
	private bool mCollectibleFalling;
	private Rigidbody mRigidbody;

	private void Awake() {
		mObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
		mObjectEventDispatcher.Subscribe<SimpleTweenerTweenFinishEvent>(OnTweenFallFinish);

		mRigidbody = GetComponent<Rigidbody>();
		if (mRigidbody == null) {
			// Without a Rigidbody, the tweens stay off until SpawnCollectible turns them on.
			EnableTween(false);
		}
	}

	public void OnDestroy() {
		mObjectEventDispatcher.Unsubscribe<SimpleTweenerTweenFinishEvent>(OnTweenFallFinish);
	}

	public void SpawnCollectible() {
		gameObject.SetActive(true);
		CollectTrigger.SetActive(false);

		if (mRigidbody != null) {
			EnableForce();
		}
		else {
			EnableTween(true);
		}

		CollectibleTweenScale.enabled = true;
		if (!CollectibleTweenScale.ScaleUpByDefault) {
			CollectibleTweenScale.ScaleUpObject(false);
		}
	}

	private void EnableTween(bool active) {
		CollectibleTweenUp.enabled = active;
		CollectibleTweenDown.enabled = active;
	}

	private void EnableForce() {
		mRigidbody.AddForce(Vector3.up * CollectibleForceUp);
		// The coroutine runs on the CoroutineHelper singleton rather than on this component, so it
		// belongs to that helper object.
		MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(EnableTriggerAfterDelay());
	}

	private IEnumerator EnableTriggerAfterDelay() {
		yield return Yielders.Seconds(CollectTriggerEnableWait);
		CollectTrigger.SetActive(true);
		enabled = false;
	}

	/// <summary>
	/// The first finish event only marks the fall as started. The next event turns on the trigger,
	/// and so does every later one, since the flag is never cleared.
	/// </summary>
	private void OnTweenFallFinish(SimpleTweenerTweenFinishEvent obj) {
		if (mCollectibleFalling) {
			CollectTrigger.SetActive(true);
			enabled = false;
		}
		mCollectibleFalling = true;
	}
}
