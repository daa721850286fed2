/*
 * Four queries over a Collision's contact points, each looking at the Rigidbody attached to the
 * other collider in the contact. Contacts whose collider has no Rigidbody are ignored by every
 * query, so with no contacts or only static colliders the stationary check returns true and the
 * three "any" checks return false.
 */
using UnityEngine;

public static class CollisionExtension
{
	public static bool AreAllContactingCollidersStationary(this Collision collision)
	{
		int contactLength = collision.contacts.Length;
		for (int i = 0; i < contactLength; ++i)
		{
			ContactPoint contactPoint = collision.contacts[i];
			Rigidbody rigidbody = contactPoint.otherCollider.attachedRigidbody;
			if (rigidbody != null)
			{
				// Returns false at the first body whose velocity passes IsNotZero; kinematic
				// bodies are not excluded.
				if (rigidbody.velocity.IsNotZero())
				{
					return false;
				}
			}
		}

		return true;
	}

	public static bool AreAnyContactingCollidersRigidbodies(this Collision collision)
	{
		int contactLength = collision.contacts.Length;
		for (int i = 0; i < contactLength; ++i)
		{
			ContactPoint contactPoint = collision.contacts[i];
			Rigidbody rigidbody = contactPoint.otherCollider.attachedRigidbody;
			if (rigidbody != null)
			{
				return true;
			}
		}

		return false;
	}

	public static bool AreAnyContactingCollidersKinematicRigidbodies(this Collision collision)
	{
		int contactLength = collision.contacts.Length;
		for (int i = 0; i < contactLength; ++i)
		{
			ContactPoint contactPoint = collision.contacts[i];
			Rigidbody rigidbody = contactPoint.otherCollider.attachedRigidbody;
			if (rigidbody != null && rigidbody.isKinematic)
			{
				return true;
			}
		}

		return false;
	}

	public static bool AreAnyContactingCollidersNonKinematicRigidbodies(this Collision collision)
	{
		int contactLength = collision.contacts.Length;
		for (int i = 0; i < contactLength; ++i)
		{
			ContactPoint contactPoint = collision.contacts[i];
			Rigidbody rigidbody = contactPoint.otherCollider.attachedRigidbody;
			if (rigidbody != null && !rigidbody.isKinematic)
			{
				return true;
			}
		}

		return false;
	}
}
