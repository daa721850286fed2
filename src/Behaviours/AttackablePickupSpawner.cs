/*
 * Extends the pickup spawner so that when the parent object is attacked, the most recently spawned
 * pickup gets physics enabled and a random launch velocity.
 */
using UnityEngine;

public class AttackablePickupSpawner : PickupSpawner
{
	public Vector2 AttackedYVelMinMax = new Vector2(-4f, -10f);
	public Vector2 AttackedXZVelMinMax = new Vector2(-1f, 1f);

	private ObjectEventDispatcher mObjectEventDispatcher;

	private Rigidbody mPickupRigidbody;

	protected override void Awake()
	{
		base.Awake();

		mObjectEventDispatcher = this.GetComponentInParentWithAssert<ObjectEventDispatcher>();
		mObjectEventDispatcher.Subscribe<AttackedEvent>(OnAttackedEvent);
	}

	protected override void OnDestroy()
	{
		mObjectEventDispatcher.Unsubscribe<AttackedEvent>(OnAttackedEvent);

		base.OnDestroy();
	}

	public override PoolableGameObject SpawnObject()
	{
		PoolableGameObject pickup = base.SpawnObject();

		// A stored rigidbody marks the pickup as not yet launched; it is cleared on launch, so
		// each spawn reacts to only one attack.
		mPickupRigidbody = pickup.GetComponent<Rigidbody>();
		return pickup;
	}

	private void OnAttackedEvent(AttackedEvent ev)
	{
		if (mPickupRigidbody)
		{
			mCurrentSpawnedPickup.EnableCollidersAndPhysics(true, true, true);
			// With the defaults, x and z fall between -1 and 1 and y between -4 and -10, so the
			// pickup is sent downward with a slight sideways scatter.
			mPickupRigidbody.velocity = new Vector3(
				Random.Range(AttackedXZVelMinMax.x, AttackedXZVelMinMax.y),
				Random.Range(AttackedYVelMinMax.x, AttackedYVelMinMax.y),
				Random.Range(AttackedXZVelMinMax.x, AttackedXZVelMinMax.y));

			mPickupRigidbody = null;
		}
	}
}
