// Stand-in of the Unity engine: ParticleSystem with its modules and a plain simulation (emission, lifetime, motion, collision that kills the particle), ParticleSystemRenderer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }

	public enum ParticleSystemGradientMode { Color = 0, Gradient = 1, TwoColors = 2, TwoGradients = 3, RandomColor = 4 }

	public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }

	public enum ParticleSystemScalingMode { Hierarchy = 0, Local = 1, Shape = 2 }

	public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

	public enum ParticleSystemStopAction { None = 0, Disable = 1, Destroy = 2, Callback = 3 }

	public enum ParticleSystemEmitterVelocityMode { Transform = 0, Rigidbody = 1 }

	public enum ParticleSystemShapeType { Sphere = 0, Hemisphere = 2, Cone = 4, Box = 5, Mesh = 6, ConeVolume = 8, Circle = 10, SingleSidedEdge = 12, MeshRenderer = 13, SkinnedMeshRenderer = 14, BoxShell = 15, BoxEdge = 16, Donut = 17, Rectangle = 18, Sprite = 19, SpriteRenderer = 20 }

	public sealed partial class ParticleSystem : Component
	{
		[Serializable]
		public struct MinMaxCurve
		{
			ParticleSystemCurveMode m_Mode;
			float m_CurveMultiplier;
			AnimationCurve m_CurveMin;
			AnimationCurve m_CurveMax;
			float m_ConstantMin;
			float m_ConstantMax;

			public MinMaxCurve(float constant)
			{
				m_Mode = ParticleSystemCurveMode.Constant;
				m_CurveMultiplier = 0f;
				m_CurveMin = null;
				m_CurveMax = null;
				m_ConstantMin = 0f;
				m_ConstantMax = constant;
			}

			public ParticleSystemCurveMode mode { get { return m_Mode; } set { m_Mode = value; } }
			public float constant { get { return m_ConstantMax; } set { m_ConstantMax = value; } }
			public AnimationCurve curve { get { return m_CurveMax; } set { m_CurveMax = value; } }

			public float Evaluate(float time, float lerpFactor)
			{
				switch (m_Mode)
				{
					case ParticleSystemCurveMode.Constant:
						return m_ConstantMax;
					case ParticleSystemCurveMode.TwoConstants:
						return Mathf.Lerp(m_ConstantMin, m_ConstantMax, lerpFactor);
					case ParticleSystemCurveMode.Curve:
						return m_CurveMax == null ? 0f : m_CurveMax.Evaluate(time) * m_CurveMultiplier;
					default:
						float min = m_CurveMin == null ? 0f : m_CurveMin.Evaluate(time);
						float max = m_CurveMax == null ? 0f : m_CurveMax.Evaluate(time);
						return Mathf.Lerp(min, max, lerpFactor) * m_CurveMultiplier;
				}
			}

			public static implicit operator MinMaxCurve(float constant)
			{
				return new MinMaxCurve(constant);
			}
		}

		[Serializable]
		public struct MinMaxGradient
		{
			ParticleSystemGradientMode m_Mode;
			Gradient m_GradientMin;
			Gradient m_GradientMax;
			Color m_ColorMin;
			Color m_ColorMax;

			public MinMaxGradient(Color color)
			{
				m_Mode = ParticleSystemGradientMode.Color;
				m_GradientMin = null;
				m_GradientMax = null;
				m_ColorMin = Color.black;
				m_ColorMax = color;
			}

			public ParticleSystemGradientMode mode { get { return m_Mode; } set { m_Mode = value; } }
			public Color color { get { return m_ColorMax; } set { m_ColorMax = value; } }
			public Gradient gradient { get { return m_GradientMax; } set { m_GradientMax = value; } }

			public Color Evaluate(float time, float lerpFactor)
			{
				switch (m_Mode)
				{
					case ParticleSystemGradientMode.Color:
						return m_ColorMax;
					case ParticleSystemGradientMode.TwoColors:
						return Color.Lerp(m_ColorMin, m_ColorMax, lerpFactor);
					case ParticleSystemGradientMode.Gradient:
					case ParticleSystemGradientMode.RandomColor:
						return m_GradientMax == null ? Color.white : m_GradientMax.Evaluate(m_Mode == ParticleSystemGradientMode.RandomColor ? lerpFactor : time);
					default:
						Color a = m_GradientMin == null ? Color.white : m_GradientMin.Evaluate(time);
						Color b = m_GradientMax == null ? Color.white : m_GradientMax.Evaluate(time);
						return Color.Lerp(a, b, lerpFactor);
				}
			}

			public static implicit operator MinMaxGradient(Color color)
			{
				return new MinMaxGradient(color);
			}
		}

		[Serializable]
		public struct Burst
		{
			public float time { get; set; }
			public MinMaxCurve count { get; set; }
			public int cycleCount { get; set; }
			public float repeatInterval { get; set; }
			public float probability { get; set; }
		}

		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float remainingLifetime { get; set; }
			public float startLifetime { get; set; }
			public Color32 startColor { get; set; }
			public uint randomSeed { get; set; }
			public Vector3 axisOfRotation { get; set; }
			public float startSize { get { return startSize3D.x; } set { startSize3D = new Vector3(value, value, value); } }
			public Vector3 startSize3D { get; set; }
			public float rotation { get { return rotation3D.z; } set { rotation3D = new Vector3(0f, 0f, value); } }
			public Vector3 rotation3D { get; set; }
			public Vector3 angularVelocity3D { get; set; }
			public float lifetime { get { return remainingLifetime; } set { remainingLifetime = value; } }
		}

		public struct EmitParams
		{
			internal bool m_PositionSet, m_VelocitySet, m_LifetimeSet, m_SizeSet, m_ColorSet, m_RotationSet;
			internal Vector3 m_Position, m_Velocity, m_Size3D, m_Rotation3D;
			internal float m_Lifetime;
			internal Color32 m_Color;

			public Vector3 position { get { return m_Position; } set { m_Position = value; m_PositionSet = true; } }
			public bool applyShapeToPosition { get; set; }
			public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; m_VelocitySet = true; } }
			public float rotation { get { return m_Rotation3D.z; } set { m_Rotation3D = new Vector3(0f, 0f, value); m_RotationSet = true; } }
			public uint randomSeed { get; set; }
		}

		[Serializable]
		internal class MainData
		{
			public float duration = 5f;
			public bool loop = true;
			public bool prewarm;
			public MinMaxCurve startDelay = 0f;
			public MinMaxCurve startLifetime = 5f;
			public MinMaxCurve startSpeed = 5f;
			public bool startSize3D;
			public MinMaxCurve startSizeX = 1f;
			public MinMaxCurve startSizeY = 1f;
			public MinMaxCurve startSizeZ = 1f;
			public bool startRotation3D;
			public MinMaxCurve startRotationX = 0f;
			public MinMaxCurve startRotationY = 0f;
			public MinMaxCurve startRotationZ = 0f;
			public float flipRotation;
			public MinMaxGradient startColor = Color.white;
			public MinMaxCurve gravityModifier = 0f;
			public ParticleSystemSimulationSpace simulationSpace;
			public Transform customSimulationSpace;
			public float simulationSpeed = 1f;
			public bool useUnscaledTime;
			public ParticleSystemScalingMode scalingMode = ParticleSystemScalingMode.Local;
			public bool playOnAwake = true;
			public int maxParticles = 1000;
			public ParticleSystemEmitterVelocityMode emitterVelocityMode;
			public ParticleSystemStopAction stopAction;
		}

		[Serializable]
		internal class EmissionData
		{
			public bool enabled = true;
			public MinMaxCurve rateOverTime = 10f;
			public MinMaxCurve rateOverDistance = 0f;
			public List<Burst> bursts = new List<Burst>();
		}

		[Serializable]
		internal class ShapeData
		{
			public bool enabled = true;
			public ParticleSystemShapeType shapeType = ParticleSystemShapeType.Cone;
			public float radius = 1f;
			public float radiusThickness = 1f;
			public float angle = 25f;
			public float length = 5f;
			public float arc = 360f;
			public float donutRadius = 0.2f;
			public Vector3 position;
			public Vector3 rotation;
			public Vector3 scale = Vector3.one;
			public bool alignToDirection;
			public float randomDirectionAmount;
			public float sphericalDirectionAmount;
			public float randomPositionAmount;
			public Mesh mesh;
			public MeshRenderer meshRenderer;
			public SkinnedMeshRenderer skinnedMeshRenderer;
			public Sprite sprite;
			public SpriteRenderer spriteRenderer;
			public float normalOffset;
		}

		[Serializable]
		internal class VelocityData
		{
			public bool enabled;
			public MinMaxCurve x = 0f;
			public MinMaxCurve y = 0f;
			public MinMaxCurve z = 0f;
			public MinMaxCurve speedModifier = 1f;
			public ParticleSystemSimulationSpace space;
		}

		[Serializable]
		internal class ToggleData
		{
			public bool enabled;
		}

		static readonly List<ParticleSystem> s_Systems = new List<ParticleSystem>();

		MainData m_Main = new MainData();
		EmissionData m_Emission = new EmissionData();
		ShapeData m_Shape = new ShapeData();
		VelocityData m_VelocityOverLifetime = new VelocityData();
		ToggleData m_Collision = new ToggleData();
		ToggleData m_Trigger = new ToggleData();
		ToggleData m_Lights = new ToggleData();

		List<Particle> m_Particles = new List<Particle>();
		bool m_Playing;
		bool m_Paused;
		bool m_Emitting;
		float m_Time;
		float m_DelayLeft;
		float m_EmitAccumulator;
		float m_DistanceAccumulator;
		Vector3 m_LastPosition;
		int[] m_BurstCycles = new int[0];
		bool m_UseAutoRandomSeed = true;
		[NonSerialized]
		System.Random m_Random = new System.Random();

		internal override void Attach(GameObject go)
		{
			base.Attach(go);
			if (!s_Systems.Contains(this))
				s_Systems.Add(this);
		}

		internal override void OnDestroyInternal()
		{
			s_Systems.Remove(this);
			base.OnDestroyInternal();
		}

		internal static void ResetAll()
		{
			s_Systems.Clear();
		}

		internal static void UpdateAll()
		{
			foreach (ParticleSystem ps in s_Systems.ToArray())
			{
				if (ps.m_Destroyed || ps.gameObject == null || !ps.gameObject.activeInHierarchy || !ps.m_Playing || ps.m_Paused)
					continue;
				float dt = ps.m_Main.useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
				ps.Step(dt * ps.m_Main.simulationSpeed);
			}
		}

		void OnEnable()
		{
			if (m_Main.playOnAwake && !m_Playing)
				Play(false);
		}

		void OnDisable()
		{
			m_Playing = false;
			m_Paused = false;
			m_Emitting = false;
			m_Particles.Clear();
		}

		float Random01()
		{
			return (float)m_Random.NextDouble();
		}

		public bool isPlaying { get { return m_Playing && !m_Paused; } }
		public int particleCount { get { return m_Particles.Count; } }

		public float time
		{
			get { return m_Time; }
			set { m_Time = Math.Max(0f, value); }
		}

		List<ParticleSystem> Targets(bool withChildren)
		{
			List<ParticleSystem> result = new List<ParticleSystem>();
			if (withChildren)
				result.AddRange(GetComponentsInChildren<ParticleSystem>(true));
			else
				result.Add(this);
			return result;
		}

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem ps in Targets(withChildren))
				ps.PlaySelf();
		}

		void PlaySelf()
		{
			if (gameObject == null || !gameObject.activeInHierarchy)
				return;
			if (m_Paused)
			{
				m_Paused = false;
				m_Playing = true;
				return;
			}
			if (m_Playing && m_Emitting)
				return;
			if (!m_Playing)
			{
				m_Time = 0f;
				m_EmitAccumulator = 0f;
				m_DistanceAccumulator = 0f;
				m_BurstCycles = new int[m_Emission.bursts.Count];
				m_DelayLeft = m_Main.startDelay.Evaluate(0f, Random01());
				if (m_UseAutoRandomSeed)
					m_Random = new System.Random();
			}
			m_LastPosition = transform.position;
			m_Playing = true;
			m_Emitting = true;
			if (m_Main.prewarm && m_Main.loop)
				Step(m_Main.duration);
		}

		public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
		public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }

		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
		{
			foreach (ParticleSystem ps in Targets(withChildren))
				ps.StopSelf(stopBehavior);
		}

		void StopSelf(ParticleSystemStopBehavior stopBehavior)
		{
			if (!m_Playing && !m_Paused)
			{
				if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear)
					m_Particles.Clear();
				return;
			}
			m_Emitting = false;
			m_Paused = false;
			if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear || m_Particles.Count == 0)
			{
				m_Particles.Clear();
				Finish();
			}
		}

		void Finish()
		{
			m_Playing = false;
			m_Emitting = false;
			m_Time = 0f;
			switch (m_Main.stopAction)
			{
				case ParticleSystemStopAction.Disable:
					gameObject.SetActive(false);
					break;
				case ParticleSystemStopAction.Destroy:
					Destroy(gameObject);
					break;
				case ParticleSystemStopAction.Callback:
					gameObject.SendMessage("OnParticleSystemStopped", SendMessageOptions.DontRequireReceiver);
					break;
			}
		}

		public void Pause() { Pause(true); }

		public void Pause(bool withChildren)
		{
			foreach (ParticleSystem ps in Targets(withChildren))
			{
				if (ps.m_Playing)
					ps.m_Paused = true;
			}
		}

		public void Clear() { Clear(true); }

		public void Clear(bool withChildren)
		{
			foreach (ParticleSystem ps in Targets(withChildren))
				ps.m_Particles.Clear();
		}

		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem ps in Targets(withChildren))
			{
				if (ps.m_Particles.Count > 0 || (ps.m_Playing && ps.m_Emitting) || ps.m_Paused)
					return true;
			}
			return false;
		}
		public void Simulate(float t, bool withChildren, bool restart) { Simulate(t, withChildren, restart, true); }

		public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep)
		{
			foreach (ParticleSystem ps in Targets(withChildren))
			{
				if (restart)
				{
					ps.m_Particles.Clear();
					ps.m_Playing = false;
					ps.m_Paused = false;
				}
				if (!ps.m_Playing)
					ps.PlaySelf();
				if (!ps.m_Playing)
					continue;
				float step = fixedTimeStep ? Time.fixedDeltaTime : t;
				float left = t;
				while (left > 0f && ps.m_Playing && step > 0f)
				{
					float dt = Math.Min(step, left);
					ps.Step(dt);
					left -= dt;
				}
				if (ps.m_Playing)
					ps.m_Paused = true;
			}
		}

		void EmitOne(EmitParams p, bool useParams)
		{
			if (m_Particles.Count >= m_Main.maxParticles)
				return;
			float t = m_Main.duration <= 0f ? 0f : Mathf.Repeat(m_Time, m_Main.duration) / m_Main.duration;
			Particle particle = new Particle();
			Vector3 direction;
			Vector3 local = ShapePoint(out direction);
			bool world = m_Main.simulationSpace == ParticleSystemSimulationSpace.World;
			Vector3 position = world ? transform.TransformPoint(local) : local;
			if (world)
				direction = transform.TransformDirection(direction);
			float speed = m_Main.startSpeed.Evaluate(t, Random01());
			particle.position = useParams && p.m_PositionSet ? p.m_Position : position;
			particle.velocity = useParams && p.m_VelocitySet ? p.m_Velocity : direction.normalized * speed;
			float life = useParams && p.m_LifetimeSet ? p.m_Lifetime : m_Main.startLifetime.Evaluate(t, Random01());
			particle.startLifetime = life;
			particle.remainingLifetime = life;
			if (useParams && p.m_SizeSet)
				particle.startSize3D = p.m_Size3D;
			else if (m_Main.startSize3D)
				particle.startSize3D = new Vector3(m_Main.startSizeX.Evaluate(t, Random01()), m_Main.startSizeY.Evaluate(t, Random01()), m_Main.startSizeZ.Evaluate(t, Random01()));
			else
				particle.startSize = m_Main.startSizeX.Evaluate(t, Random01());
			particle.startColor = useParams && p.m_ColorSet ? p.m_Color : (Color32)m_Main.startColor.Evaluate(t, Random01());
			particle.rotation3D = useParams && p.m_RotationSet ? p.m_Rotation3D : new Vector3(m_Main.startRotationX.Evaluate(t, Random01()), m_Main.startRotationY.Evaluate(t, Random01()), m_Main.startRotationZ.Evaluate(t, Random01())) * Mathf.Rad2Deg;
			particle.randomSeed = (uint)m_Random.Next();
			m_Particles.Add(particle);
		}

		Vector3 ShapePoint(out Vector3 direction)
		{
			ShapeData s = m_Shape;
			direction = Vector3.forward;
			Vector3 point = Vector3.zero;
			if (s.enabled)
			{
				switch (s.shapeType)
				{
					case ParticleSystemShapeType.Sphere:
					case ParticleSystemShapeType.Hemisphere:
						direction = Random.onUnitSphere;
						if (s.shapeType == ParticleSystemShapeType.Hemisphere && direction.z < 0f)
							direction.z = -direction.z;
						point = direction * s.radius * Mathf.Lerp(1f - s.radiusThickness, 1f, Random01());
						break;
					case ParticleSystemShapeType.Circle:
						float a = Random01() * s.arc * Mathf.Deg2Rad;
						direction = new Vector3(MathF.Cos(a), MathF.Sin(a), 0f);
						point = direction * s.radius * Mathf.Lerp(1f - s.radiusThickness, 1f, Random01());
						break;
					case ParticleSystemShapeType.Box:
					case ParticleSystemShapeType.BoxShell:
					case ParticleSystemShapeType.BoxEdge:
						point = new Vector3(Random01() - 0.5f, Random01() - 0.5f, Random01() - 0.5f);
						direction = Vector3.forward;
						break;
					case ParticleSystemShapeType.Cone:
					case ParticleSystemShapeType.ConeVolume:
						float angle = Random01() * s.arc * Mathf.Deg2Rad;
						float r = s.radius * MathF.Sqrt(Random01());
						Vector3 radial = new Vector3(MathF.Cos(angle), MathF.Sin(angle), 0f);
						point = radial * r;
						float spread = s.radius <= 0f ? 0f : r / s.radius;
						direction = (Vector3.forward + radial * MathF.Tan(s.angle * Mathf.Deg2Rad) * spread).normalized;
						if (s.shapeType == ParticleSystemShapeType.ConeVolume)
							point += direction * s.length * Random01();
						break;
					case ParticleSystemShapeType.SingleSidedEdge:
						point = new Vector3((Random01() * 2f - 1f) * s.radius, 0f, 0f);
						direction = Vector3.up;
						break;
					case ParticleSystemShapeType.Rectangle:
						point = new Vector3(Random01() - 0.5f, Random01() - 0.5f, 0f);
						direction = Vector3.forward;
						break;
				}
				point = Vector3.Scale(point, s.scale);
				Quaternion rot = Quaternion.Euler(s.rotation);
				point = rot * point + s.position;
				direction = rot * direction;
				if (s.randomDirectionAmount > 0f)
					direction = Vector3.Slerp(direction, Random.onUnitSphere, s.randomDirectionAmount);
			}
			return point;
		}

		void Step(float dt)
		{
			if (dt < 0f)
				dt = 0f;
			if (m_DelayLeft > 0f)
			{
				m_DelayLeft -= dt;
				if (m_DelayLeft > 0f)
					return;
				dt = -m_DelayLeft;
				m_DelayLeft = 0f;
			}
			float gravity = Physics_gravityY;
			List<GameObject> hitObjects = new List<GameObject>();
			bool world = m_Main.simulationSpace == ParticleSystemSimulationSpace.World;
			for (int i = m_Particles.Count - 1; i >= 0; i--)
			{
				Particle p = m_Particles[i];
				p.remainingLifetime -= dt;
				if (p.remainingLifetime <= 0f)
				{
					m_Particles.RemoveAt(i);
					continue;
				}
				float life = p.startLifetime <= 0f ? 1f : 1f - p.remainingLifetime / p.startLifetime;
				Vector3 v = p.velocity;
				v.y += gravity * m_Main.gravityModifier.Evaluate(life, 0.5f) * dt;
				p.velocity = v;
				Vector3 move = v;
				if (m_VelocityOverLifetime.enabled)
					move += new Vector3(m_VelocityOverLifetime.x.Evaluate(life, 0.5f), m_VelocityOverLifetime.y.Evaluate(life, 0.5f), m_VelocityOverLifetime.z.Evaluate(life, 0.5f));
				Vector3 start = p.position;
				p.position += move * dt;
				if (m_Collision.enabled)
				{
					Vector3 from = world ? start : transform.TransformPoint(start);
					Vector3 to = world ? p.position : transform.TransformPoint(p.position);
					RaycastHit hit;
					if (to != from && Physics.Raycast(from, to - from, out hit, (to - from).magnitude, Physics.AllLayers, QueryTriggerInteraction.Ignore))
					{
						m_Particles.RemoveAt(i);
						hitObjects.Add(hit.collider.gameObject);
						continue;
					}
				}
				p.rotation3D += p.angularVelocity3D * dt;
				m_Particles[i] = p;
			}
			foreach (GameObject other in hitObjects)
			{
				if (gameObject.activeInHierarchy)
					gameObject.SendMessage("OnParticleCollision", other, SendMessageOptions.DontRequireReceiver);
			}
			float previous = m_Time;
			m_Time += dt;
			if (m_Emitting)
				EmitFor(previous, dt);
			if (!m_Main.loop && m_Time >= m_Main.duration)
			{
				m_Time = m_Main.duration;
				m_Emitting = false;
			}
			if (!m_Emitting && m_Particles.Count == 0 && m_Playing)
				Finish();
		}

		static float Physics_gravityY
		{
			get { return -9.81f; }
		}

		void EmitFor(float previous, float dt)
		{
			if (!m_Emission.enabled)
				return;
			float duration = m_Main.duration <= 0f ? 1f : m_Main.duration;
			float end = m_Main.loop ? previous + dt : Math.Min(previous + dt, duration);
			float span = end - previous;
			if (span <= 0f)
				return;
			float t = Mathf.Repeat(previous, duration) / duration;
			m_EmitAccumulator += m_Emission.rateOverTime.Evaluate(t, Random01()) * span;
			Vector3 pos = transform.position;
			m_DistanceAccumulator += m_Emission.rateOverDistance.Evaluate(t, Random01()) * (pos - m_LastPosition).magnitude;
			m_LastPosition = pos;
			int count = (int)m_EmitAccumulator + (int)m_DistanceAccumulator;
			m_EmitAccumulator -= (int)m_EmitAccumulator;
			m_DistanceAccumulator -= (int)m_DistanceAccumulator;
			if (m_BurstCycles.Length != m_Emission.bursts.Count)
				m_BurstCycles = new int[m_Emission.bursts.Count];
			for (int i = 0; i < m_Emission.bursts.Count; i++)
			{
				Burst b = m_Emission.bursts[i];
				while (true)
				{
					int cycle = m_BurstCycles[i];
					if (b.cycleCount > 0 && cycle >= b.cycleCount)
						break;
					float at = b.time + cycle * Math.Max(0.0001f, b.repeatInterval);
					float loopBase = m_Main.loop ? (float)Math.Floor(previous / duration) * duration : 0f;
					float absolute = loopBase + at;
					if (absolute > end || (b.cycleCount > 0 && at >= duration && cycle > 0))
						break;
					m_BurstCycles[i] = cycle + 1;
					if (absolute >= previous || (previous == 0f && absolute == 0f))
					{
						if (Random01() <= b.probability)
							count += (int)b.count.Evaluate(t, Random01());
					}
				}
				if (m_Main.loop && Math.Floor(end / duration) > Math.Floor(previous / duration))
					m_BurstCycles[i] = 0;
			}
			for (int i = 0; i < count; i++)
				EmitOne(new EmitParams(), false);
		}

		public int GetParticles(Particle[] particles)
		{
			if (particles == null)
				throw new ArgumentNullException("particles");
			int n = Math.Min(particles.Length, m_Particles.Count);
			m_Particles.CopyTo(0, particles, 0, n);
			return n;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			SetParticles(particles, size, 0);
		}

		public void SetParticles(Particle[] particles, int size, int offset)
		{
			size = Math.Min(size, particles.Length);
			List<Particle> result = new List<Particle>();
			for (int i = 0; i < offset && i < m_Particles.Count; i++)
				result.Add(m_Particles[i]);
			for (int i = 0; i < size; i++)
			{
				if (particles[i].remainingLifetime > 0f)
					result.Add(particles[i]);
			}
			if (result.Count > m_Main.maxParticles)
				result.RemoveRange(m_Main.maxParticles, result.Count - m_Main.maxParticles);
			m_Particles = result;
		}
	}
}
