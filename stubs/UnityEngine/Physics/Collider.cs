// Stand-in of the Unity engine: Collider, the base of the physics shapes attached to GameObjects.
namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField]
		bool m_Enabled = true;
		[SerializeField]
		bool m_IsTrigger;

		internal override void Attach(GameObject go)
		{
			base.Attach(go);
			PhysicsWorld.Register(this);
		}

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public bool isTrigger
		{
			get { return m_IsTrigger; }
			set { m_IsTrigger = value; }
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = (Rigidbody)t.gameObject.GetComponent(typeof(Rigidbody));
					if (rb != null)
						return rb;
				}
				return null;
			}
		}

		internal bool isActiveInWorld
		{
			get { return !m_Destroyed && m_Enabled && gameObject != null && gameObject.activeInHierarchy; }
		}

		public Bounds bounds
		{
			get
			{
				if (!isActiveInWorld)
					return new Bounds();
				return GetShape().bounds;
			}
		}

		public Vector3 ClosestPoint(Vector3 position)
		{
			return GetShape().ClosestPoint(position);
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!isActiveInWorld)
				return false;
			PhysicsShape shape = GetShape();
			float distance;
			Vector3 normal;
			bool inside;
			if (!shape.Cast(ray.origin, ray.direction, 0f, maxDistance, out distance, out normal, out inside))
				return false;
			hitInfo = new RaycastHit(this, ray.origin + ray.direction * distance, normal, distance);
			return true;
		}

		internal PhysicsShape GetShape()
		{
			Transform t = transform;
			return GetShape(t.position, t.rotation);
		}

		internal virtual PhysicsShape GetShape(Vector3 position, Quaternion rotation)
		{
			return PhysicsShape.Sphere(position, 0f);
		}

		internal Vector3 scale
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			}
		}

		internal Vector3 WorldPoint(Vector3 position, Quaternion rotation, Vector3 local)
		{
			Vector3 s = transform.lossyScale;
			return position + rotation * Vector3.Scale(local, s);
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField]
		Vector3 m_Center = Vector3.zero;
		[SerializeField]
		Vector3 m_Size = Vector3.one;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public Vector3 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		internal override PhysicsShape GetShape(Vector3 position, Quaternion rotation)
		{
			return PhysicsShape.Box(WorldPoint(position, rotation, m_Center), rotation, Vector3.Scale(m_Size, scale) * 0.5f);
		}
	}

	public class SphereCollider : Collider
	{
		[SerializeField]
		Vector3 m_Center = Vector3.zero;
		[SerializeField]
		float m_Radius = 0.5f;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public float radius
		{
			get { return m_Radius; }
			set { m_Radius = value; }
		}

		internal override PhysicsShape GetShape(Vector3 position, Quaternion rotation)
		{
			Vector3 s = scale;
			return PhysicsShape.Sphere(WorldPoint(position, rotation, m_Center), Mathf.Abs(m_Radius) * Mathf.Max(s.x, Mathf.Max(s.y, s.z)));
		}
	}

	public class CapsuleCollider : Collider
	{
		[SerializeField]
		Vector3 m_Center = Vector3.zero;
		[SerializeField]
		float m_Radius = 0.5f;
		[SerializeField]
		float m_Height = 2f;
		[SerializeField]
		int m_Direction = 1;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public float radius
		{
			get { return m_Radius; }
			set { m_Radius = value; }
		}

		public float height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}

		public int direction
		{
			get { return m_Direction; }
			set { m_Direction = value; }
		}

		internal override PhysicsShape GetShape(Vector3 position, Quaternion rotation)
		{
			Vector3 s = scale;
			int axis = Mathf.Clamp(m_Direction, 0, 2);
			float radial = axis == 0 ? Mathf.Max(s.y, s.z) : (axis == 1 ? Mathf.Max(s.x, s.z) : Mathf.Max(s.x, s.y));
			float r = Mathf.Abs(m_Radius) * radial;
			float h = Mathf.Max(Mathf.Abs(m_Height) * s[axis], 2f * r);
			Vector3 localAxis = Vector3.zero;
			localAxis[axis] = 1f;
			Vector3 worldAxis = rotation * localAxis;
			Vector3 c = WorldPoint(position, rotation, m_Center);
			float halfSegment = h * 0.5f - r;
			return PhysicsShape.Capsule(c - worldAxis * halfSegment, c + worldAxis * halfSegment, r);
		}
	}
}
