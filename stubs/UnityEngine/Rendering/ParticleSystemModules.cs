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
			public MinMaxCurve startLifetime { get { return m_System.m_Main.startLifetime; } set { m_System.m_Main.startLifetime = value; } }
			public MinMaxCurve startSpeed { get { return m_System.m_Main.startSpeed; } set { m_System.m_Main.startSpeed = value; } }
			public bool useUnscaledTime { get { return m_System.m_Main.useUnscaledTime; } set { m_System.m_Main.useUnscaledTime = value; } }
			public MinMaxCurve startSize { get { return m_System.m_Main.startSizeX; } set { m_System.m_Main.startSizeX = value; } }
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
			public MinMaxCurve rate { get { return rateOverTime; } set { rateOverTime = value; } }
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
			public float radius { get { return m_System.m_Shape.radius; } set { m_System.m_Shape.radius = value; } }
			public float angle { get { return m_System.m_Shape.angle; } set { m_System.m_Shape.angle = value; } }
			public float length { get { return m_System.m_Shape.length; } set { m_System.m_Shape.length = value; } }
			public float arc { get { return m_System.m_Shape.arc; } set { m_System.m_Shape.arc = value; } }
			public Vector3 position { get { return m_System.m_Shape.position; } set { m_System.m_Shape.position = value; } }
			public Vector3 rotation { get { return m_System.m_Shape.rotation; } set { m_System.m_Shape.rotation = value; } }
			public Vector3 scale { get { return m_System.m_Shape.scale; } set { m_System.m_Shape.scale = value; } }
			public Sprite sprite { get { return m_System.m_Shape.sprite; } set { m_System.m_Shape.sprite = value; } }
			public Vector3 box { get { return scale; } set { scale = value; } }
		}

		public ShapeModule shape { get { return new ShapeModule(this); } }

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
	}
}
