// Stand-in of the Unity engine: Joint, FixedJoint, HingeJoint, ConfigurableJoint and JointSpring.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct JointSpring
	{
		public float spring;
		public float damper;
		public float targetPosition;
	}

	[RequireComponent(typeof(Rigidbody))]
	public class Joint : Component
	{
		[SerializeField]
		Rigidbody m_ConnectedBody;
		[SerializeField]
		Vector3 m_Anchor;
		[SerializeField]
		Vector3 m_ConnectedAnchor;
		[SerializeField]
		Vector3 m_Axis = Vector3.right;
		[SerializeField]
		bool m_AutoConfigureConnectedAnchor = true;
		[SerializeField]
		bool m_EnableCollision;
		[SerializeField]
		float m_MassScale = 1f;

		[NonSerialized]
		bool m_HasRestPose;
		[NonSerialized]
		Vector3 m_RestLocalPosition;
		[NonSerialized]
		Quaternion m_RestLocalRotation = Quaternion.identity;
		[NonSerialized]
		Rigidbody m_RestBody;

		internal override void Attach(GameObject go)
		{
			base.Attach(go);
			PhysicsWorld.Register(this);
		}

		public Rigidbody connectedBody
		{
			get { return m_ConnectedBody; }
			set
			{
				m_ConnectedBody = value;
				m_HasRestPose = false;
				if (m_AutoConfigureConnectedAnchor)
					m_ConnectedAnchor = ConnectedFramePoint(transform.TransformPoint(m_Anchor));
			}
		}

		public Vector3 anchor
		{
			get { return m_Anchor; }
			set
			{
				m_Anchor = value;
				if (m_AutoConfigureConnectedAnchor)
					m_ConnectedAnchor = ConnectedFramePoint(transform.TransformPoint(m_Anchor));
			}
		}

		public Vector3 connectedAnchor
		{
			get { return m_ConnectedAnchor; }
			set { m_ConnectedAnchor = value; }
		}

		public Vector3 axis
		{
			get { return m_Axis; }
			set
			{
				m_Axis = value;
				m_HasRestPose = false;
			}
		}

		public bool enableCollision
		{
			get { return m_EnableCollision; }
			set { m_EnableCollision = value; }
		}

		public float massScale
		{
			get { return m_MassScale; }
			set { m_MassScale = value; }
		}

		Vector3 ConnectedFramePoint(Vector3 world)
		{
			if (m_ConnectedBody != null)
				return m_ConnectedBody.transform.InverseTransformPoint(world);
			return world;
		}

		Quaternion ConnectedFrameRotation()
		{
			return m_ConnectedBody != null ? m_ConnectedBody.transform.rotation : Quaternion.identity;
		}

		Vector3 ConnectedFramePosition(Vector3 local)
		{
			return m_ConnectedBody != null ? m_ConnectedBody.transform.TransformPoint(local) : local;
		}

		internal void CaptureRestPose()
		{
			if (m_HasRestPose && ReferenceEquals(m_RestBody, m_ConnectedBody))
				return;
			m_HasRestPose = true;
			m_RestBody = m_ConnectedBody;
			m_RestLocalRotation = Quaternion.Inverse(ConnectedFrameRotation()) * transform.rotation;
			m_RestLocalPosition = ConnectedFramePoint(transform.position);
		}

		internal Quaternion RelativeRotationSinceRest()
		{
			CaptureRestPose();
			Quaternion current = Quaternion.Inverse(ConnectedFrameRotation()) * transform.rotation;
			return Quaternion.Inverse(m_RestLocalRotation) * current;
		}

		internal void HoldRestPose()
		{
			CaptureRestPose();
			transform.rotation = ConnectedFrameRotation() * m_RestLocalRotation;
			transform.position = ConnectedFramePosition(m_RestLocalPosition);
		}

		internal virtual void Solve(Rigidbody body)
		{
			CaptureRestPose();
		}
	}

	public class FixedJoint : Joint
	{
		internal override void Solve(Rigidbody body)
		{
			HoldRestPose();
			Rigidbody other = connectedBody;
			body.SetVelocityFromSolver(other != null ? other.velocity : Vector3.zero);
			body.angularVelocity = other != null ? other.angularVelocity : Vector3.zero;
		}
	}

	public class HingeJoint : Joint
	{
		[SerializeField]
		JointSpring m_Spring;
		[SerializeField]
		bool m_UseSpring;

		public JointSpring spring
		{
			get { return m_Spring; }
			set { m_Spring = value; }
		}

		public bool useSpring
		{
			get { return m_UseSpring; }
			set { m_UseSpring = value; }
		}

		public float angle
		{
			get
			{
				Quaternion delta = RelativeRotationSinceRest();
				Vector3 localAxis = axis.sqrMagnitude > 1e-12f ? axis.normalized : Vector3.right;
				float along = delta.x * localAxis.x + delta.y * localAxis.y + delta.z * localAxis.z;
				float degrees = 2f * Mathf.Atan2(along, delta.w) * Mathf.Rad2Deg;
				if (degrees > 180f)
					degrees -= 360f;
				else if (degrees < -180f)
					degrees += 360f;
				return degrees;
			}
		}

		public float velocity
		{
			get
			{
				Rigidbody body = GetComponent<Rigidbody>();
				if (body == null)
					return 0f;
				Vector3 worldAxis = transform.TransformDirection(axis).normalized;
				Vector3 relative = body.angularVelocity - (connectedBody != null ? connectedBody.angularVelocity : Vector3.zero);
				return Vector3.Dot(relative, worldAxis) * Mathf.Rad2Deg;
			}
		}
	}

	public class ConfigurableJoint : Joint
	{
		[SerializeField]
		ConfigurableJointMotion m_XMotion = ConfigurableJointMotion.Free;
		[SerializeField]
		ConfigurableJointMotion m_ZMotion = ConfigurableJointMotion.Free;

		public ConfigurableJointMotion xMotion
		{
			get { return m_XMotion; }
			set { m_XMotion = value; }
		}

		public ConfigurableJointMotion zMotion
		{
			get { return m_ZMotion; }
			set { m_ZMotion = value; }
		}

		// Limited axes (with no limit distance set) keep the anchor where the connected body's anchor is.
		internal override void Solve(Rigidbody body)
		{
			base.Solve(body);
			Rigidbody other = connectedBody;
			if (other == null)
				return;
			Vector3 offset = other.transform.TransformPoint(connectedAnchor) - transform.TransformPoint(anchor);
			Vector3 position = transform.position;
			Vector3 velocity = body.velocity;
			ConfigurableJointMotion[] motions = { m_XMotion, ConfigurableJointMotion.Free, m_ZMotion };
			for (int i = 0; i < 3; i++)
			{
				if (motions[i] == ConfigurableJointMotion.Free)
					continue;
				position[i] += offset[i];
				velocity[i] = other.velocity[i];
			}
			transform.position = position;
			body.SetVelocityFromSolver(velocity);
		}
	}
}
