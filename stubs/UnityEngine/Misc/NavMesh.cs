// Stand-in of the Unity engine: navigation (NavMeshAgent, NavMesh, NavMeshPath) over a world that is walkable everywhere, paths being straight lines.
using System;
using System.Collections.Generic;

namespace UnityEngine.AI
{
	public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

	public struct NavMeshHit
	{
		Vector3 m_Position;
		Vector3 m_Normal;
		float m_Distance;
		int m_Mask;
		int m_Hit;

		public Vector3 position
		{
			get { return m_Position; }
			set { m_Position = value; }
		}

		public Vector3 normal
		{
			get { return m_Normal; }
			set { m_Normal = value; }
		}

		public float distance
		{
			get { return m_Distance; }
			set { m_Distance = value; }
		}

		public int mask
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public bool hit
		{
			get { return m_Hit != 0; }
			set { m_Hit = value ? 1 : 0; }
		}
	}

	public sealed class NavMeshPath
	{
		Vector3[] m_Corners = new Vector3[0];

		public Vector3[] corners
		{
			get { return (Vector3[])m_Corners.Clone(); }
		}

		public NavMeshPathStatus status { get; internal set; }

		public NavMeshPath()
		{
			status = NavMeshPathStatus.PathInvalid;
		}

		internal void Set(Vector3 from, Vector3 to)
		{
			m_Corners = new[] { from, to };
			status = NavMeshPathStatus.PathComplete;
		}
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, distance = 0f, mask = 1, hit = true };
			return true;
		}

		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.Set(sourcePosition, targetPosition);
			return true;
		}

		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit { position = targetPosition, normal = Vector3.zero, distance = Vector3.Distance(sourcePosition, targetPosition), mask = 1, hit = false };
			return false;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		static readonly List<NavMeshAgent> s_Agents = new List<NavMeshAgent>();

		[SerializeField] float m_Speed = 3.5f;
		[SerializeField] float m_Acceleration = 8f;
		[SerializeField] float m_AngularSpeed = 120f;
		[SerializeField] float m_StoppingDistance;
		[SerializeField] bool m_AutoBraking = true;
		[SerializeField] float m_Radius = 0.5f;
		[SerializeField] float m_Height = 2f;
		[SerializeField] float m_BaseOffset;
		[SerializeField] int m_AreaMask = NavMesh.AllAreas;
		[NonSerialized] bool m_HasPath;
		[NonSerialized] Vector3 m_Destination;
		[NonSerialized] Vector3 m_Position;
		[NonSerialized] Vector3 m_Velocity;
		[NonSerialized] Vector3 m_DesiredVelocity;
		[NonSerialized] bool m_IsStopped;
		[NonSerialized] bool m_Placed;

		public bool updatePosition { get; set; } = true;

		public bool updateRotation { get; set; } = true;

		internal override void Attach(GameObject go)
		{
			base.Attach(go);
			s_Agents.Add(this);
		}

		public float speed
		{
			get { return m_Speed; }
			set { m_Speed = value; }
		}

		public float acceleration
		{
			get { return m_Acceleration; }
			set { m_Acceleration = value; }
		}

		public float angularSpeed
		{
			get { return m_AngularSpeed; }
			set { m_AngularSpeed = value; }
		}

		public float stoppingDistance
		{
			get { return m_StoppingDistance; }
			set { m_StoppingDistance = value; }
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

		public float baseOffset
		{
			get { return m_BaseOffset; }
			set { m_BaseOffset = value; }
		}

		public bool pathPending
		{
			get { return false; }
		}

		public NavMeshPath path
		{
			get
			{
				NavMeshPath p = new NavMeshPath();
				if (m_HasPath)
					p.Set(Position, m_Destination);
				return p;
			}
			set { SetPath(value); }
		}

		public Vector3 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; }
		}

		public Vector3 desiredVelocity
		{
			get { return m_DesiredVelocity; }
		}

		public bool isStopped
		{
			get { return m_IsStopped; }
			set
			{
				m_IsStopped = value;
				if (value)
				{
					m_Velocity = Vector3.zero;
					m_DesiredVelocity = Vector3.zero;
				}
			}
		}

		Vector3 Position
		{
			get
			{
				if (!m_Placed || updatePosition)
					return transform.position;
				return m_Position;
			}
		}

		bool CheckActive(string method)
		{
			if (isActiveAndEnabled)
				return true;
			Debug.LogError("\"" + method + "\" can only be called on an active agent that has been placed on a NavMesh.");
			return false;
		}

		public bool SetDestination(Vector3 target)
		{
			if (!CheckActive("SetDestination"))
				return false;
			m_Destination = target;
			m_HasPath = true;
			return true;
		}

		public bool SetPath(NavMeshPath path)
		{
			if (!CheckActive("SetPath") || path == null || path.status == NavMeshPathStatus.PathInvalid)
				return false;
			Vector3[] corners = path.corners;
			if (corners.Length == 0)
				return false;
			m_Destination = corners[corners.Length - 1];
			m_HasPath = true;
			return true;
		}

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			if (!CheckActive("CalculatePath"))
				return false;
			path.Set(Position, targetPosition);
			return true;
		}

		public void ResetPath()
		{
			m_HasPath = false;
			m_DesiredVelocity = Vector3.zero;
		}

		public bool Warp(Vector3 newPosition)
		{
			ResetPath();
			m_Velocity = Vector3.zero;
			m_Position = newPosition;
			m_Placed = true;
			transform.position = newPosition;
			return true;
		}

		public void Move(Vector3 offset)
		{
			Vector3 p = Position + offset;
			m_Position = p;
			m_Placed = true;
			if (updatePosition)
				transform.position = p;
		}

		public bool Raycast(Vector3 targetPosition, out NavMeshHit hit)
		{
			return NavMesh.Raycast(Position, targetPosition, out hit, m_AreaMask);
		}

		public void Stop()
		{
			isStopped = true;
		}

		void Step(float dt)
		{
			Vector3 position = Position;
			if (!m_HasPath || m_IsStopped)
			{
				m_DesiredVelocity = Vector3.zero;
				if (!m_IsStopped)
					m_Velocity = Vector3.MoveTowards(m_Velocity, Vector3.zero, m_Acceleration * dt);
				else
					m_Velocity = Vector3.zero;
			}
			else
			{
				Vector3 toTarget = m_Destination - position;
				float distance = toTarget.magnitude;
				if (distance <= m_StoppingDistance || distance < 0.0001f)
				{
					m_DesiredVelocity = Vector3.zero;
					m_Velocity = m_AutoBraking ? Vector3.zero : m_Velocity;
					if (distance < 0.0001f)
						m_HasPath = false;
				}
				else
				{
					float wanted = m_Speed;
					if (m_AutoBraking && m_Acceleration > 0f)
						wanted = Mathf.Min(wanted, Mathf.Sqrt(2f * m_Acceleration * (distance - m_StoppingDistance)));
					m_DesiredVelocity = toTarget / distance * m_Speed;
					m_Velocity = Vector3.MoveTowards(m_Velocity, toTarget / distance * wanted, m_Acceleration * dt);
				}
			}
			Vector3 step = m_Velocity * dt;
			if (m_HasPath && step.sqrMagnitude > 0f)
			{
				Vector3 toTarget = m_Destination - position;
				if (step.sqrMagnitude >= toTarget.sqrMagnitude)
				{
					step = toTarget;
					if (m_StoppingDistance <= 0f)
						m_Velocity = Vector3.zero;
				}
			}
			position += step;
			m_Position = position;
			m_Placed = true;
			if (updatePosition)
				transform.position = position;
			Vector3 flat = new Vector3(m_Velocity.x, 0f, m_Velocity.z);
			if (updateRotation && flat.sqrMagnitude > 0.0001f)
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), m_AngularSpeed * dt);
		}

		void OnDisable()
		{
			m_HasPath = false;
			m_Velocity = Vector3.zero;
			m_DesiredVelocity = Vector3.zero;
			m_Placed = false;
		}

		internal override void OnDestroyInternal()
		{
			base.OnDestroyInternal();
			s_Agents.Remove(this);
		}

		internal static void UpdateAll()
		{
			float dt = Time.deltaTime;
			foreach (NavMeshAgent agent in s_Agents.ToArray())
			{
				if (agent.m_Destroyed)
				{
					s_Agents.Remove(agent);
					continue;
				}
				if (agent.isActiveAndEnabled && dt > 0f)
					agent.Step(dt);
			}
		}

		internal static void ResetAll()
		{
			s_Agents.Clear();
		}
	}
}
