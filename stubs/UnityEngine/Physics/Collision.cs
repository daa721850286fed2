// Stand-in of the Unity engine: Collision and ContactPoint, what OnCollisionEnter/Stay/Exit receive.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct ContactPoint
	{
		Vector3 m_Point;
		Vector3 m_Normal;
		Collider m_ThisCollider;
		Collider m_OtherCollider;
		float m_Separation;

		internal ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider, float separation)
		{
			m_Point = point;
			m_Normal = normal;
			m_ThisCollider = thisCollider;
			m_OtherCollider = otherCollider;
			m_Separation = separation;
		}

		public Vector3 point
		{
			get { return m_Point; }
		}

		public Vector3 normal
		{
			get { return m_Normal; }
		}

		public Collider otherCollider
		{
			get { return m_OtherCollider; }
		}
	}

	public class Collision
	{
		Collider m_Collider;
		Rigidbody m_Rigidbody;
		ContactPoint[] m_Contacts = new ContactPoint[0];
		Vector3 m_RelativeVelocity;
		Vector3 m_Impulse;

		public Collision()
		{
		}

		internal Collision(Collider other, ContactPoint[] contacts, Vector3 relativeVelocity, Vector3 impulse)
		{
			m_Collider = other;
			m_Rigidbody = other != null ? other.attachedRigidbody : null;
			m_Contacts = contacts ?? new ContactPoint[0];
			m_RelativeVelocity = relativeVelocity;
			m_Impulse = impulse;
		}

		public Collider collider
		{
			get { return m_Collider; }
		}

		public Rigidbody rigidbody
		{
			get { return m_Rigidbody; }
		}

		public Transform transform
		{
			get
			{
				if (m_Rigidbody != null)
					return m_Rigidbody.transform;
				return m_Collider != null ? m_Collider.transform : null;
			}
		}

		public GameObject gameObject
		{
			get { return m_Collider != null ? m_Collider.gameObject : null; }
		}

		public Vector3 relativeVelocity
		{
			get { return m_RelativeVelocity; }
		}

		public Vector3 impulse
		{
			get { return m_Impulse; }
		}

		public ContactPoint[] contacts
		{
			get { return (ContactPoint[])m_Contacts.Clone(); }
		}
	}
}
