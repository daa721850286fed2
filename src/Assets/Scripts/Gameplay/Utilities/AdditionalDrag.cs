/*
 * On each physics step, each velocity axis is multiplied by 1 minus fixedDeltaTime times that
 * axis's ExtraDrag. For example, a drag of 5 with a 0.02 s step keeps 90% of the velocity.
 */
using UnityEngine;

public class AdditionalDrag : MonoBehaviour
{
	public Vector3 ExtraDrag = Vector3.zero;

	private Rigidbody mRigidbody;

	private void Awake()
	{
		mRigidbody = GetComponent<Rigidbody>();
	}

	private void FixedUpdate()
	{
		Vector3 velocity = mRigidbody.velocity;
		velocity.x *= (1f - Time.fixedDeltaTime * ExtraDrag.x);
		velocity.y *= (1f - Time.fixedDeltaTime * ExtraDrag.y);
		velocity.z *= (1f - Time.fixedDeltaTime * ExtraDrag.z);
		mRigidbody.velocity = velocity;
	}
}
