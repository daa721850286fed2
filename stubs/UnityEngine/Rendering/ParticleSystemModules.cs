// Stand-in of the Unity engine: the ParticleSystem modules, views over the values the system keeps.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class ParticleSystem
	{
		public struct MainModule
		{
			readonly ParticleSystem m_System;

			internal MainModule(ParticleSystem system)
			{
				m_System = system;
			}

			public float duration { get { return m_System.m_Main.duration; } set { m_System.m_Main.duration = value; } }
			public bool loop { get { return m_System.m_Main.loop; } set { m_System.m_Main.loop = value; } }
			public bool prewarm { get { return m_System.m_Main.prewarm; } set { m_System.m_Main.prewarm = value; } }
			public MinMaxCurve startDelay { get { return m_System.m_Main.startDelay; } set { m_System.m_Main.startDelay = value; } }
			public MinMaxCurve startLifetime { get { return m_System.m_Main.startLifetime; } set { m_System.m_Main.startLifetime = value; } }
			public MinMaxCurve startSpeed { get { return m_System.m_Main.startSpeed; } set { m_System.m_Main.startSpeed = value; } }
			public bool startSize3D { get { return m_System.m_Main.startSize3D; } set { m_System.m_Main.startSize3D = value; } }
			public MinMaxCurve startSizeX { get { return m_System.m_Main.startSizeX; } set { m_System.m_Main.startSizeX = value; } }
			public MinMaxCurve startSizeY { get { return m_System.m_Main.startSizeY; } set { m_System.m_Main.startSizeY = value; } }
			public MinMaxCurve startSizeZ { get { return m_System.m_Main.startSizeZ; } set { m_System.m_Main.startSizeZ = value; } }
			public bool startRotation3D { get { return m_System.m_Main.startRotation3D; } set { m_System.m_Main.startRotation3D = value; } }
			public MinMaxCurve startRotationX { get { return m_System.m_Main.startRotationX; } set { m_System.m_Main.startRotationX = value; } }
			public MinMaxCurve startRotationY { get { return m_System.m_Main.startRotationY; } set { m_System.m_Main.startRotationY = value; } }
			public MinMaxCurve startRotationZ { get { return m_System.m_Main.startRotationZ; } set { m_System.m_Main.startRotationZ = value; } }
			public float flipRotation { get { return m_System.m_Main.flipRotation; } set { m_System.m_Main.flipRotation = value; } }
			public MinMaxGradient startColor { get { return m_System.m_Main.startColor; } set { m_System.m_Main.startColor = value; } }
			public MinMaxCurve gravityModifier { get { return m_System.m_Main.gravityModifier; } set { m_System.m_Main.gravityModifier = value; } }
			public ParticleSystemSimulationSpace simulationSpace { get { return m_System.m_Main.simulationSpace; } set { m_System.m_Main.simulationSpace = value; } }
			public Transform customSimulationSpace { get { return m_System.m_Main.customSimulationSpace; } set { m_System.m_Main.customSimulationSpace = value; } }
			public float simulationSpeed { get { return m_System.m_Main.simulationSpeed; } set { m_System.m_Main.simulationSpeed = value; } }
			public bool useUnscaledTime { get { return m_System.m_Main.useUnscaledTime; } set { m_System.m_Main.useUnscaledTime = value; } }
			public ParticleSystemScalingMode scalingMode { get { return m_System.m_Main.scalingMode; } set { m_System.m_Main.scalingMode = value; } }
			public bool playOnAwake { get { return m_System.m_Main.playOnAwake; } set { m_System.m_Main.playOnAwake = value; } }
			public int maxParticles { get { return m_System.m_Main.maxParticles; } set { m_System.m_Main.maxParticles = value; } }
			public ParticleSystemEmitterVelocityMode emitterVelocityMode { get { return m_System.m_Main.emitterVelocityMode; } set { m_System.m_Main.emitterVelocityMode = value; } }
			public ParticleSystemStopAction stopAction { get { return m_System.m_Main.stopAction; } set { m_System.m_Main.stopAction = value; } }
			public float startDelayMultiplier { get { return m_System.m_Main.startDelay.Multiplier; } set { m_System.m_Main.startDelay.SetMultiplier(value); } }
			public float startLifetimeMultiplier { get { return m_System.m_Main.startLifetime.Multiplier; } set { m_System.m_Main.startLifetime.SetMultiplier(value); } }
			public float startSpeedMultiplier { get { return m_System.m_Main.startSpeed.Multiplier; } set { m_System.m_Main.startSpeed.SetMultiplier(value); } }
			public float startSizeMultiplier { get { return m_System.m_Main.startSizeX.Multiplier; } set { m_System.m_Main.startSizeX.SetMultiplier(value); } }
			public float startSizeXMultiplier { get { return m_System.m_Main.startSizeX.Multiplier; } set { m_System.m_Main.startSizeX.SetMultiplier(value); } }
			public float startSizeYMultiplier { get { return m_System.m_Main.startSizeY.Multiplier; } set { m_System.m_Main.startSizeY.SetMultiplier(value); } }
			public float startSizeZMultiplier { get { return m_System.m_Main.startSizeZ.Multiplier; } set { m_System.m_Main.startSizeZ.SetMultiplier(value); } }
			public float startRotationMultiplier { get { return m_System.m_Main.startRotationZ.Multiplier; } set { m_System.m_Main.startRotationZ.SetMultiplier(value); } }
			public float startRotationXMultiplier { get { return m_System.m_Main.startRotationX.Multiplier; } set { m_System.m_Main.startRotationX.SetMultiplier(value); } }
			public float startRotationYMultiplier { get { return m_System.m_Main.startRotationY.Multiplier; } set { m_System.m_Main.startRotationY.SetMultiplier(value); } }
			public float startRotationZMultiplier { get { return m_System.m_Main.startRotationZ.Multiplier; } set { m_System.m_Main.startRotationZ.SetMultiplier(value); } }
			public float gravityModifierMultiplier { get { return m_System.m_Main.gravityModifier.Multiplier; } set { m_System.m_Main.gravityModifier.SetMultiplier(value); } }
			public MinMaxCurve startSize { get { return m_System.m_Main.startSizeX; } set { m_System.m_Main.startSizeX = value; } }
			public MinMaxCurve startRotation { get { return m_System.m_Main.startRotationZ; } set { m_System.m_Main.startRotationZ = value; } }
			public int maxParticlesCount { get { return m_System.m_Main.maxParticles; } }
		}

		public MainModule main { get { return new MainModule(this); } }

		public struct EmissionModule
		{
			readonly ParticleSystem m_System;

			internal EmissionModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_Emission.enabled; } set { m_System.m_Emission.enabled = value; } }
			public MinMaxCurve rateOverTime { get { return m_System.m_Emission.rateOverTime; } set { m_System.m_Emission.rateOverTime = value; } }
			public MinMaxCurve rateOverDistance { get { return m_System.m_Emission.rateOverDistance; } set { m_System.m_Emission.rateOverDistance = value; } }
			public float rateOverTimeMultiplier { get { return m_System.m_Emission.rateOverTime.Multiplier; } set { m_System.m_Emission.rateOverTime.SetMultiplier(value); } }
			public float rateOverDistanceMultiplier { get { return m_System.m_Emission.rateOverDistance.Multiplier; } set { m_System.m_Emission.rateOverDistance.SetMultiplier(value); } }
			public MinMaxCurve rate { get { return rateOverTime; } set { rateOverTime = value; } }
			public float rateMultiplier { get { return rateOverTimeMultiplier; } set { rateOverTimeMultiplier = value; } }
			public int burstCount { get { return m_System.m_Emission.bursts.Count; } set { List<Burst> b = m_System.m_Emission.bursts; while (b.Count > value) b.RemoveAt(b.Count - 1); while (b.Count < value) b.Add(new Burst(0f, 30f)); } }

			public void SetBursts(Burst[] bursts)
			{
				SetBursts(bursts, bursts == null ? 0 : bursts.Length);
			}

			public void SetBursts(Burst[] bursts, int size)
			{
				m_System.m_Emission.bursts.Clear();
				for (int i = 0; i < size && bursts != null && i < bursts.Length; i++)
					m_System.m_Emission.bursts.Add(bursts[i]);
			}

			public int GetBursts(Burst[] bursts)
			{
				int n = Math.Min(bursts.Length, m_System.m_Emission.bursts.Count);
				m_System.m_Emission.bursts.CopyTo(0, bursts, 0, n);
				return n;
			}

			public Burst GetBurst(int index)
			{
				return m_System.m_Emission.bursts[index];
			}

			public void SetBurst(int index, Burst burst)
			{
				m_System.m_Emission.bursts[index] = burst;
			}
		}

		public EmissionModule emission { get { return new EmissionModule(this); } }

		public struct ShapeModule
		{
			readonly ParticleSystem m_System;

			internal ShapeModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_Shape.enabled; } set { m_System.m_Shape.enabled = value; } }
			public ParticleSystemShapeType shapeType { get { return m_System.m_Shape.shapeType; } set { m_System.m_Shape.shapeType = value; } }
			public float radius { get { return m_System.m_Shape.radius; } set { m_System.m_Shape.radius = value; } }
			public float radiusThickness { get { return m_System.m_Shape.radiusThickness; } set { m_System.m_Shape.radiusThickness = value; } }
			public float angle { get { return m_System.m_Shape.angle; } set { m_System.m_Shape.angle = value; } }
			public float length { get { return m_System.m_Shape.length; } set { m_System.m_Shape.length = value; } }
			public float arc { get { return m_System.m_Shape.arc; } set { m_System.m_Shape.arc = value; } }
			public float donutRadius { get { return m_System.m_Shape.donutRadius; } set { m_System.m_Shape.donutRadius = value; } }
			public Vector3 position { get { return m_System.m_Shape.position; } set { m_System.m_Shape.position = value; } }
			public Vector3 rotation { get { return m_System.m_Shape.rotation; } set { m_System.m_Shape.rotation = value; } }
			public Vector3 scale { get { return m_System.m_Shape.scale; } set { m_System.m_Shape.scale = value; } }
			public bool alignToDirection { get { return m_System.m_Shape.alignToDirection; } set { m_System.m_Shape.alignToDirection = value; } }
			public float randomDirectionAmount { get { return m_System.m_Shape.randomDirectionAmount; } set { m_System.m_Shape.randomDirectionAmount = value; } }
			public float sphericalDirectionAmount { get { return m_System.m_Shape.sphericalDirectionAmount; } set { m_System.m_Shape.sphericalDirectionAmount = value; } }
			public float randomPositionAmount { get { return m_System.m_Shape.randomPositionAmount; } set { m_System.m_Shape.randomPositionAmount = value; } }
			public Mesh mesh { get { return m_System.m_Shape.mesh; } set { m_System.m_Shape.mesh = value; } }
			public MeshRenderer meshRenderer { get { return m_System.m_Shape.meshRenderer; } set { m_System.m_Shape.meshRenderer = value; } }
			public SkinnedMeshRenderer skinnedMeshRenderer { get { return m_System.m_Shape.skinnedMeshRenderer; } set { m_System.m_Shape.skinnedMeshRenderer = value; } }
			public Sprite sprite { get { return m_System.m_Shape.sprite; } set { m_System.m_Shape.sprite = value; } }
			public SpriteRenderer spriteRenderer { get { return m_System.m_Shape.spriteRenderer; } set { m_System.m_Shape.spriteRenderer = value; } }
			public float normalOffset { get { return m_System.m_Shape.normalOffset; } set { m_System.m_Shape.normalOffset = value; } }
			public Vector3 box { get { return scale; } set { scale = value; } }
			public float boxX { get { return scale.x; } set { Vector3 s = scale; s.x = value; scale = s; } }
			public float boxY { get { return scale.y; } set { Vector3 s = scale; s.y = value; scale = s; } }
			public float boxZ { get { return scale.z; } set { Vector3 s = scale; s.z = value; scale = s; } }
		}

		public ShapeModule shape { get { return new ShapeModule(this); } }

		public struct ColorOverLifetimeModule
		{
			readonly ParticleSystem m_System;

			internal ColorOverLifetimeModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_ColorOverLifetime.enabled; } set { m_System.m_ColorOverLifetime.enabled = value; } }
			public MinMaxGradient color { get { return m_System.m_ColorOverLifetime.color; } set { m_System.m_ColorOverLifetime.color = value; } }
		}

		public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }

		public struct ColorBySpeedModule
		{
			readonly ParticleSystem m_System;

			internal ColorBySpeedModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_ColorBySpeed.enabled; } set { m_System.m_ColorBySpeed.enabled = value; } }
			public MinMaxGradient color { get { return m_System.m_ColorBySpeed.color; } set { m_System.m_ColorBySpeed.color = value; } }
			public Vector2 range { get { return m_System.m_ColorBySpeed.range; } set { m_System.m_ColorBySpeed.range = value; } }
		}

		public ColorBySpeedModule colorBySpeed { get { return new ColorBySpeedModule(this); } }

		public struct SizeOverLifetimeModule
		{
			readonly ParticleSystem m_System;

			internal SizeOverLifetimeModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_SizeOverLifetime.enabled; } set { m_System.m_SizeOverLifetime.enabled = value; } }
			public MinMaxCurve size { get { return m_System.m_SizeOverLifetime.size; } set { m_System.m_SizeOverLifetime.size = value; } }
			public MinMaxCurve x { get { return m_System.m_SizeOverLifetime.x; } set { m_System.m_SizeOverLifetime.x = value; } }
			public MinMaxCurve y { get { return m_System.m_SizeOverLifetime.y; } set { m_System.m_SizeOverLifetime.y = value; } }
			public MinMaxCurve z { get { return m_System.m_SizeOverLifetime.z; } set { m_System.m_SizeOverLifetime.z = value; } }
			public bool separateAxes { get { return m_System.m_SizeOverLifetime.separateAxes; } set { m_System.m_SizeOverLifetime.separateAxes = value; } }
			public float sizeMultiplier { get { return m_System.m_SizeOverLifetime.size.Multiplier; } set { m_System.m_SizeOverLifetime.size.SetMultiplier(value); } }
			public float xMultiplier { get { return m_System.m_SizeOverLifetime.x.Multiplier; } set { m_System.m_SizeOverLifetime.x.SetMultiplier(value); } }
			public float yMultiplier { get { return m_System.m_SizeOverLifetime.y.Multiplier; } set { m_System.m_SizeOverLifetime.y.SetMultiplier(value); } }
			public float zMultiplier { get { return m_System.m_SizeOverLifetime.z.Multiplier; } set { m_System.m_SizeOverLifetime.z.SetMultiplier(value); } }
		}

		public SizeOverLifetimeModule sizeOverLifetime { get { return new SizeOverLifetimeModule(this); } }

		public struct SizeBySpeedModule
		{
			readonly ParticleSystem m_System;

			internal SizeBySpeedModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_SizeBySpeed.enabled; } set { m_System.m_SizeBySpeed.enabled = value; } }
			public MinMaxCurve size { get { return m_System.m_SizeBySpeed.size; } set { m_System.m_SizeBySpeed.size = value; } }
			public MinMaxCurve x { get { return m_System.m_SizeBySpeed.x; } set { m_System.m_SizeBySpeed.x = value; } }
			public MinMaxCurve y { get { return m_System.m_SizeBySpeed.y; } set { m_System.m_SizeBySpeed.y = value; } }
			public MinMaxCurve z { get { return m_System.m_SizeBySpeed.z; } set { m_System.m_SizeBySpeed.z = value; } }
			public bool separateAxes { get { return m_System.m_SizeBySpeed.separateAxes; } set { m_System.m_SizeBySpeed.separateAxes = value; } }
			public float sizeMultiplier { get { return m_System.m_SizeBySpeed.size.Multiplier; } set { m_System.m_SizeBySpeed.size.SetMultiplier(value); } }
			public float xMultiplier { get { return m_System.m_SizeBySpeed.x.Multiplier; } set { m_System.m_SizeBySpeed.x.SetMultiplier(value); } }
			public float yMultiplier { get { return m_System.m_SizeBySpeed.y.Multiplier; } set { m_System.m_SizeBySpeed.y.SetMultiplier(value); } }
			public float zMultiplier { get { return m_System.m_SizeBySpeed.z.Multiplier; } set { m_System.m_SizeBySpeed.z.SetMultiplier(value); } }
		}

		public SizeBySpeedModule sizeBySpeed { get { return new SizeBySpeedModule(this); } }

		public struct VelocityOverLifetimeModule
		{
			readonly ParticleSystem m_System;

			internal VelocityOverLifetimeModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_VelocityOverLifetime.enabled; } set { m_System.m_VelocityOverLifetime.enabled = value; } }
			public MinMaxCurve x { get { return m_System.m_VelocityOverLifetime.x; } set { m_System.m_VelocityOverLifetime.x = value; } }
			public MinMaxCurve y { get { return m_System.m_VelocityOverLifetime.y; } set { m_System.m_VelocityOverLifetime.y = value; } }
			public MinMaxCurve z { get { return m_System.m_VelocityOverLifetime.z; } set { m_System.m_VelocityOverLifetime.z = value; } }
			public float xMultiplier { get { return m_System.m_VelocityOverLifetime.x.Multiplier; } set { m_System.m_VelocityOverLifetime.x.SetMultiplier(value); } }
			public float yMultiplier { get { return m_System.m_VelocityOverLifetime.y.Multiplier; } set { m_System.m_VelocityOverLifetime.y.SetMultiplier(value); } }
			public float zMultiplier { get { return m_System.m_VelocityOverLifetime.z.Multiplier; } set { m_System.m_VelocityOverLifetime.z.SetMultiplier(value); } }
			public ParticleSystemSimulationSpace space { get { return m_System.m_VelocityOverLifetime.space; } set { m_System.m_VelocityOverLifetime.space = value; } }
		}

		public VelocityOverLifetimeModule velocityOverLifetime { get { return new VelocityOverLifetimeModule(this); } }

		public struct ForceOverLifetimeModule
		{
			readonly ParticleSystem m_System;

			internal ForceOverLifetimeModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_ForceOverLifetime.enabled; } set { m_System.m_ForceOverLifetime.enabled = value; } }
			public MinMaxCurve x { get { return m_System.m_ForceOverLifetime.x; } set { m_System.m_ForceOverLifetime.x = value; } }
			public MinMaxCurve y { get { return m_System.m_ForceOverLifetime.y; } set { m_System.m_ForceOverLifetime.y = value; } }
			public MinMaxCurve z { get { return m_System.m_ForceOverLifetime.z; } set { m_System.m_ForceOverLifetime.z = value; } }
			public float xMultiplier { get { return m_System.m_ForceOverLifetime.x.Multiplier; } set { m_System.m_ForceOverLifetime.x.SetMultiplier(value); } }
			public float yMultiplier { get { return m_System.m_ForceOverLifetime.y.Multiplier; } set { m_System.m_ForceOverLifetime.y.SetMultiplier(value); } }
			public float zMultiplier { get { return m_System.m_ForceOverLifetime.z.Multiplier; } set { m_System.m_ForceOverLifetime.z.SetMultiplier(value); } }
			public ParticleSystemSimulationSpace space { get { return m_System.m_ForceOverLifetime.space; } set { m_System.m_ForceOverLifetime.space = value; } }
		}

		public ForceOverLifetimeModule forceOverLifetime { get { return new ForceOverLifetimeModule(this); } }

		public struct RotationOverLifetimeModule
		{
			readonly ParticleSystem m_System;

			internal RotationOverLifetimeModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_RotationOverLifetime.enabled; } set { m_System.m_RotationOverLifetime.enabled = value; } }
			public MinMaxCurve x { get { return m_System.m_RotationOverLifetime.x; } set { m_System.m_RotationOverLifetime.x = value; } }
			public MinMaxCurve y { get { return m_System.m_RotationOverLifetime.y; } set { m_System.m_RotationOverLifetime.y = value; } }
			public MinMaxCurve z { get { return m_System.m_RotationOverLifetime.z; } set { m_System.m_RotationOverLifetime.z = value; } }
			public float xMultiplier { get { return m_System.m_RotationOverLifetime.x.Multiplier; } set { m_System.m_RotationOverLifetime.x.SetMultiplier(value); } }
			public float yMultiplier { get { return m_System.m_RotationOverLifetime.y.Multiplier; } set { m_System.m_RotationOverLifetime.y.SetMultiplier(value); } }
			public float zMultiplier { get { return m_System.m_RotationOverLifetime.z.Multiplier; } set { m_System.m_RotationOverLifetime.z.SetMultiplier(value); } }
		}

		public RotationOverLifetimeModule rotationOverLifetime { get { return new RotationOverLifetimeModule(this); } }

		public struct RotationBySpeedModule
		{
			readonly ParticleSystem m_System;

			internal RotationBySpeedModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_RotationBySpeed.enabled; } set { m_System.m_RotationBySpeed.enabled = value; } }
			public MinMaxCurve x { get { return m_System.m_RotationBySpeed.x; } set { m_System.m_RotationBySpeed.x = value; } }
			public MinMaxCurve y { get { return m_System.m_RotationBySpeed.y; } set { m_System.m_RotationBySpeed.y = value; } }
			public MinMaxCurve z { get { return m_System.m_RotationBySpeed.z; } set { m_System.m_RotationBySpeed.z = value; } }
			public float xMultiplier { get { return m_System.m_RotationBySpeed.x.Multiplier; } set { m_System.m_RotationBySpeed.x.SetMultiplier(value); } }
			public float yMultiplier { get { return m_System.m_RotationBySpeed.y.Multiplier; } set { m_System.m_RotationBySpeed.y.SetMultiplier(value); } }
			public float zMultiplier { get { return m_System.m_RotationBySpeed.z.Multiplier; } set { m_System.m_RotationBySpeed.z.SetMultiplier(value); } }
		}

		public RotationBySpeedModule rotationBySpeed { get { return new RotationBySpeedModule(this); } }

		public struct LimitVelocityOverLifetimeModule
		{
			readonly ParticleSystem m_System;

			internal LimitVelocityOverLifetimeModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_LimitVelocityOverLifetime.enabled; } set { m_System.m_LimitVelocityOverLifetime.enabled = value; } }
			public MinMaxCurve limit { get { return m_System.m_LimitVelocityOverLifetime.speedModifier; } set { m_System.m_LimitVelocityOverLifetime.speedModifier = value; } }
		}

		public LimitVelocityOverLifetimeModule limitVelocityOverLifetime { get { return new LimitVelocityOverLifetimeModule(this); } }

		public struct InheritVelocityModule
		{
			readonly ParticleSystem m_System;

			internal InheritVelocityModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_InheritVelocity.enabled; } set { m_System.m_InheritVelocity.enabled = value; } }
			public MinMaxCurve curve { get { return m_System.m_InheritVelocity.x; } set { m_System.m_InheritVelocity.x = value; } }
		}

		public InheritVelocityModule inheritVelocity { get { return new InheritVelocityModule(this); } }

		public struct NoiseModule
		{
			readonly ParticleSystem m_System;

			internal NoiseModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_Noise.enabled; } set { m_System.m_Noise.enabled = value; } }
			public MinMaxCurve strength { get { return m_System.m_Noise.x; } set { m_System.m_Noise.x = value; } }
			public float frequency { get { return m_System.m_Noise.speedModifier.constant; } set { m_System.m_Noise.speedModifier = value; } }
		}

		public NoiseModule noise { get { return new NoiseModule(this); } }

		public struct CollisionModule
		{
			readonly ParticleSystem m_System;

			internal CollisionModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_Collision.enabled; } set { m_System.m_Collision.enabled = value; } }
		}

		public CollisionModule collision { get { return new CollisionModule(this); } }

		public struct TriggerModule
		{
			readonly ParticleSystem m_System;

			internal TriggerModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_Trigger.enabled; } set { m_System.m_Trigger.enabled = value; } }
		}

		public TriggerModule trigger { get { return new TriggerModule(this); } }

		public struct SubEmittersModule
		{
			readonly ParticleSystem m_System;

			internal SubEmittersModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_SubEmitters.enabled; } set { m_System.m_SubEmitters.enabled = value; } }
		}

		public SubEmittersModule subEmitters { get { return new SubEmittersModule(this); } }

		public struct TextureSheetAnimationModule
		{
			readonly ParticleSystem m_System;

			internal TextureSheetAnimationModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_TextureSheetAnimation.enabled; } set { m_System.m_TextureSheetAnimation.enabled = value; } }
		}

		public TextureSheetAnimationModule textureSheetAnimation { get { return new TextureSheetAnimationModule(this); } }

		public struct LightsModule
		{
			readonly ParticleSystem m_System;

			internal LightsModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_Lights.enabled; } set { m_System.m_Lights.enabled = value; } }
		}

		public LightsModule lights { get { return new LightsModule(this); } }

		public struct TrailModule
		{
			readonly ParticleSystem m_System;

			internal TrailModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_Trails.enabled; } set { m_System.m_Trails.enabled = value; } }
		}

		public TrailModule trails { get { return new TrailModule(this); } }

		public struct CustomDataModule
		{
			readonly ParticleSystem m_System;

			internal CustomDataModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_CustomData.enabled; } set { m_System.m_CustomData.enabled = value; } }
		}

		public CustomDataModule customData { get { return new CustomDataModule(this); } }

		public struct ExternalForcesModule
		{
			readonly ParticleSystem m_System;

			internal ExternalForcesModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_ExternalForces.enabled; } set { m_System.m_ExternalForces.enabled = value; } }
		}

		public ExternalForcesModule externalForces { get { return new ExternalForcesModule(this); } }
	}
}
