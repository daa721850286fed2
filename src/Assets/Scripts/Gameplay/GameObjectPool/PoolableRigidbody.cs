/*
 * Pooled object that zeroes its Rigidbody's velocity on return, so a reused instance starts at
 * rest.
 */
using UnityEngine;

public class PoolableRigidbody : PoolableGameObject
{
	private Rigidbody mRigidBody;

	protected override void Awake()
	{
		base.Awake();

		mRigidBody = GetComponent<Rigidbody>();

		if (mRigidBody == null)
		{
			enabled = false;
		}
	}

	public override void ReturnToPool()
	{
		if (mRigidBody)
		{
			mRigidBody.velocity = Vector3.zero;
		}

		base.ReturnToPool();
	}
}
