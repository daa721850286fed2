/*
 * Sends a rigidbody's motion to the audio engine as RTPCs on the audio object, which falls back to
 * this object when unset. Each frame the linear and angular speeds are sent only when their
 * velocity vectors have changed. A collision first sets an impact RTPC and then posts the
 * configured event. Awake must run first, because it sets the audio object and finds the
 * rigidbody.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class AudioPhysicsTracker : MonoBehaviour
{
	public SerialisedWwiseID OnCollisionAudioEvent;

	[Header("GameObject to set RTPCs and post audio events on. Uses this if null")]
	public GameObject AudioObject;

	public LayerMask IgnoreCollisionLayerMask;
	public float MinCollisionVelocity = 2.0f;

	private Rigidbody mRigidbody;
	private Vector3 mPreviousVelocity;
	private Vector3 mPreviousAngularVelocity;

	private void Awake()
	{
		if(!AudioObject)
		{
			AudioObject = this.gameObject;
		}

	    mRigidbody = this.GetComponentWithAssert<Rigidbody>();
	}

	private void Update()
	{
		if(!mPreviousVelocity.Approximately(mRigidbody.velocity))
		{
			AudioEngine.SetRTPCValue(AK.GAME_PARAMETERS.PHYS_VELOCITY, mRigidbody.velocity.magnitude, AudioObject);
			mPreviousVelocity = mRigidbody.velocity;
		}

		if(!mPreviousAngularVelocity.Approximately(mRigidbody.angularVelocity))
		{
			AudioEngine.SetRTPCValue(AK.GAME_PARAMETERS.PHYS_ANGULAR_VELOCITY, mRigidbody.angularVelocity.magnitude, AudioObject);
			mPreviousAngularVelocity = mRigidbody.angularVelocity;
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		// Returns early when no event is set or when the other object's layer bit is already in
		// the ignore mask, because OR-ing the bit in then leaves the mask unchanged; for example,
		// layer 3 against mask 0b1000 returns.
		if(OnCollisionAudioEvent.IsNull()
			||(IgnoreCollisionLayerMask.value | (1 << collision.gameObject.layer))==IgnoreCollisionLayerMask.value)
		{
			return;
		}

		// Only the speed along the first contact normal counts, so glancing hits give low values,
		// and a value below MinCollisionVelocity posts nothing.
		float collisionVelocity = Vector3.Dot(	collision.contacts[0].normal,
											collision.relativeVelocity);

		if(collisionVelocity >= MinCollisionVelocity)
		{
			AudioEngine.SetRTPCValue(AK.GAME_PARAMETERS.PHYS_VELOCITY_IMPACT, collisionVelocity, AudioObject);
			AudioEngine.PostEvent(OnCollisionAudioEvent, AudioObject);
		}
	}
}
