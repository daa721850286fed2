/*
 * On a trigger hit from a non-trigger collider that has a rigidbody, pushes this collider's
 * rigidbody with an impulse equal to the other body's velocity, then ignores hits until a cooldown
 * runs out.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class ApplyForceOnTriggerEnter : MonoBehaviour
{
	public float CooldownSeconds = 1f;

	private Collider mCollider;
	private float mCooldownTimer;

	private void Awake()
	{
		mCollider = this.GetComponentWithAssert<Collider>();

		// The component stays disabled except while the cooldown runs, so Update only ticks during
		// it; trigger messages still reach it while disabled.
		enabled = false;
	}

	private void OnTriggerEnter(Collider other)
	{
		if (mCooldownTimer > 0f) {
			return;
		}

		if (!other.attachedRigidbody || other.isTrigger) {
			return;
		}

		Vector3 normal;
		float distance;
		if (PhysicsUtils.ComputePenetration(other, mCollider, out normal, out distance)) {
			Vector3 positionForForce = other.transform.position + (normal * distance);
			mCollider.attachedRigidbody.AddForceAtPosition(other.attachedRigidbody.velocity, positionForForce, ForceMode.Impulse);
		}

		// The cooldown starts even when no penetration was found and no force was applied.
		mCooldownTimer = CooldownSeconds;
		enabled = true;
	}

	private void Update()
	{
		if (MoveMath.CountdownToZero(ref mCooldownTimer)) {
			enabled = false;
		}
	}
}
