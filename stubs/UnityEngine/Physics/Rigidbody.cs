// Stand-in of the Unity engine: Rigidbody, a body moved by the physics step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		[SerializeField]
		float m_Mass = 1f;
		[SerializeField]
		float m_Drag;
		[SerializeField]
		float m_AngularDrag = 0.05f;
		[SerializeField]
		bool m_UseGravity = true;
		[SerializeField]
		bool m_IsKinematic;
		[SerializeField]
		RigidbodyInterpolation m_Interpolate;
		[SerializeField]
		RigidbodyConstraints m_Constraints;
		[SerializeField]
		CollisionDetectionMode m_CollisionDetection;

		[NonSerialized]
		Vector3 m_Velocity;
		[NonSerialized]
		Vector3 m_AngularVelocity;
		Vector3 m_CenterOfMass;
		bool m_CenterOfMassSet;
		Vector3 m_InertiaTensor = Vector3.one;
		bool m_InertiaTensorSet;
		Quaternion m_InertiaTensorRotation = Quaternion.identity;
		float m_MaxAngularVelocity = 7f;
		int m_SolverIterations = 6;
		int m_SolverVelocityIterations = 1;
		bool m_DetectCollisions = true;
		[NonSerialized]
		bool m_Sleeping;

		[NonSerialized]
		internal Vector3 m_PendingVelocity;
		[NonSerialized]
		internal Vector3 m_PendingAngularVelocity;
		[NonSerialized]
		internal bool m_HasMovePosition;
		[NonSerialized]
		internal Vector3 m_MovePosition;
		[NonSerialized]
		internal bool m_HasMoveRotation;
		[NonSerialized]
		internal Quaternion m_MoveRotation;

		internal override void Attach(GameObject go)
		{
			base.Attach(go);
			PhysicsWorld.Register(this);
		}

		public Vector3 velocity
		{
			get { return m_Velocity; }
			set
			{
				m_Velocity = value;
				WakeUp();
			}
		}

		public Vector3 angularVelocity
		{
			get { return m_AngularVelocity; }
			set
			{
				m_AngularVelocity = value;
				WakeUp();
			}
		}

		public float mass
		{
			get { return m_Mass; }
			set { m_Mass = Mathf.Max(1e-7f, value); }
		}

		public float drag
		{
			get { return m_Drag; }
			set { m_Drag = Mathf.Max(0f, value); }
		}

		public bool useGravity
		{
			get { return m_UseGravity; }
			set { m_UseGravity = value; }
		}

		public bool isKinematic
		{
			get { return m_IsKinematic; }
			set { m_IsKinematic = value; }
		}

		public bool detectCollisions
		{
			get { return m_DetectCollisions; }
			set { m_DetectCollisions = value; }
		}

		public RigidbodyConstraints constraints
		{
			get { return m_Constraints; }
			set { m_Constraints = value; }
		}

		public RigidbodyInterpolation interpolation
		{
			get { return m_Interpolate; }
			set { m_Interpolate = value; }
		}

		public CollisionDetectionMode collisionDetectionMode
		{
			get { return m_CollisionDetection; }
			set { m_CollisionDetection = value; }
		}

		public Vector3 centerOfMass
		{
			get { return m_CenterOfMassSet ? m_CenterOfMass : ComputedCenterOfMass(); }
			set
			{
				m_CenterOfMass = value;
				m_CenterOfMassSet = true;
			}
		}

		public Vector3 worldCenterOfMass
		{
			get { return transform.TransformPoint(centerOfMass); }
		}

		public Vector3 inertiaTensor
		{
			get { return m_InertiaTensorSet ? m_InertiaTensor : ComputedInertiaTensor(); }
			set
			{
				m_InertiaTensor = value;
				m_InertiaTensorSet = true;
			}
		}

		public float maxAngularVelocity
		{
			get { return m_MaxAngularVelocity; }
			set { m_MaxAngularVelocity = Mathf.Max(0f, value); }
		}

		public int solverIterations
		{
			get { return m_SolverIterations; }
			set { m_SolverIterations = Mathf.Max(1, value); }
		}

		public int solverVelocityIterations
		{
			get { return m_SolverVelocityIterations; }
			set { m_SolverVelocityIterations = Mathf.Max(1, value); }
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void MovePosition(Vector3 position)
		{
			m_HasMovePosition = true;
			m_MovePosition = position;
			WakeUp();
		}

		public void MoveRotation(Quaternion rot)
		{
			m_HasMoveRotation = true;
			m_MoveRotation = rot;
			WakeUp();
		}

		public void Sleep()
		{
			m_Sleeping = true;
			m_Velocity = Vector3.zero;
			m_AngularVelocity = Vector3.zero;
			m_PendingVelocity = Vector3.zero;
			m_PendingAngularVelocity = Vector3.zero;
		}

		public void WakeUp()
		{
			m_Sleeping = false;
		}

		public bool IsSleeping()
		{
			return m_Sleeping;
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (m_IsKinematic)
				return;
			m_PendingVelocity += VelocityChange(force, mode);
			WakeUp();
		}

		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (m_IsKinematic)
				return;
			Vector3 change;
			if (mode == ForceMode.Force || mode == ForceMode.Impulse)
			{
				Vector3 angularImpulse = mode == ForceMode.Force ? torque * Time.fixedDeltaTime : torque;
				Quaternion frame = transform.rotation * m_InertiaTensorRotation;
				Vector3 local = Quaternion.Inverse(frame) * angularImpulse;
				Vector3 tensor = inertiaTensor;
				change = frame * new Vector3(Divide(local.x, tensor.x), Divide(local.y, tensor.y), Divide(local.z, tensor.z));
			}
			else
				change = mode == ForceMode.Acceleration ? torque * Time.fixedDeltaTime : torque;
			m_PendingAngularVelocity += change;
			WakeUp();
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			AddForceAtPosition(force, position, ForceMode.Force);
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
		}

		internal List<Collider> Colliders()
		{
			List<Collider> result = new List<Collider>();
			foreach (Collider c in gameObject.GetComponentsInChildren<Collider>(true))
			{
				if (c.attachedRigidbody == this)
					result.Add(c);
			}
			return result;
		}

		Vector3 ComputedCenterOfMass()
		{
			Bounds b;
			if (!CollidersBounds(out b))
				return Vector3.zero;
			return transform.InverseTransformPoint(b.center);
		}

		Vector3 ComputedInertiaTensor()
		{
			Bounds b;
			if (!CollidersBounds(out b))
				return Vector3.one * m_Mass * 0.4f;
			Vector3 s = b.size;
			float k = m_Mass / 12f;
			Vector3 tensor = new Vector3(k * (s.y * s.y + s.z * s.z), k * (s.x * s.x + s.z * s.z), k * (s.x * s.x + s.y * s.y));
			return Vector3.Max(tensor, Vector3.one * 1e-4f);
		}

		bool CollidersBounds(out Bounds bounds)
		{
			bounds = new Bounds();
			bool any = false;
			foreach (Collider c in Colliders())
			{
				if (!c.isActiveInWorld || c.isTrigger)
					continue;
				Bounds cb = c.GetShape().bounds;
				if (!any)
					bounds = cb;
				else
					bounds.Encapsulate(cb);
				any = true;
			}
			return any;
		}

		Vector3 VelocityChange(Vector3 amount, ForceMode mode)
		{
			float dt = Time.fixedDeltaTime;
			switch (mode)
			{
				case ForceMode.Acceleration:
					return amount * dt;
				case ForceMode.Impulse:
					return amount / m_Mass;
				case ForceMode.VelocityChange:
					return amount;
				default:
					return amount * dt / m_Mass;
			}
		}

		static float Divide(float a, float b)
		{
			return b > 1e-7f ? a / b : 0f;
		}

		internal void SetVelocityFromSolver(Vector3 value)
		{
			m_Velocity = value;
		}

		internal float inverseMass
		{
			get { return m_IsKinematic ? 0f : 1f / m_Mass; }
		}

		internal Vector3 PositionMask()
		{
			return new Vector3(
				(m_Constraints & RigidbodyConstraints.FreezePositionX) != 0 ? 0f : 1f,
				(m_Constraints & RigidbodyConstraints.FreezePositionY) != 0 ? 0f : 1f,
				(m_Constraints & RigidbodyConstraints.FreezePositionZ) != 0 ? 0f : 1f);
		}

		internal Vector3 RotationMask()
		{
			return new Vector3(
				(m_Constraints & RigidbodyConstraints.FreezeRotationX) != 0 ? 0f : 1f,
				(m_Constraints & RigidbodyConstraints.FreezeRotationY) != 0 ? 0f : 1f,
				(m_Constraints & RigidbodyConstraints.FreezeRotationZ) != 0 ? 0f : 1f);
		}

		internal void Integrate(float dt, Vector3 gravity)
		{
			Transform t = transform;
			if (m_IsKinematic)
			{
				m_PendingVelocity = Vector3.zero;
				m_PendingAngularVelocity = Vector3.zero;
				ApplyMoves(t);
				return;
			}
			if (m_Sleeping)
			{
				m_PendingVelocity = Vector3.zero;
				m_PendingAngularVelocity = Vector3.zero;
				return;
			}
			Vector3 v = m_Velocity + m_PendingVelocity;
			if (m_UseGravity)
				v += gravity * dt;
			v *= Mathf.Clamp01(1f - m_Drag * dt);
			Vector3 w = m_AngularVelocity + m_PendingAngularVelocity;
			w *= Mathf.Clamp01(1f - m_AngularDrag * dt);
			if (w.sqrMagnitude > m_MaxAngularVelocity * m_MaxAngularVelocity)
				w = w.normalized * m_MaxAngularVelocity;
			v = Vector3.Scale(v, PositionMask());
			w = Vector3.Scale(w, RotationMask());
			m_Velocity = v;
			m_AngularVelocity = w;
			m_PendingVelocity = Vector3.zero;
			m_PendingAngularVelocity = Vector3.zero;
			bool moved = m_HasMovePosition;
			bool turned = m_HasMoveRotation;
			ApplyMoves(t);
			if (!moved && v != Vector3.zero)
				t.position += v * dt;
			if (!turned && w != Vector3.zero)
			{
				float speed = w.magnitude;
				t.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, w / speed) * t.rotation;
			}
		}

		void ApplyMoves(Transform t)
		{
			if (m_HasMovePosition)
			{
				t.position = m_MovePosition;
				m_HasMovePosition = false;
			}
			if (m_HasMoveRotation)
			{
				t.rotation = m_MoveRotation;
				m_HasMoveRotation = false;
			}
		}
	}
}
