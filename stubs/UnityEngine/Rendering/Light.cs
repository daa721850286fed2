// Stand-in of the Unity engine: Light, Skybox, LODGroup and LOD, keeping what is set on them.
using System;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
	public enum LightShadowResolution { FromQualitySettings = -1, Low = 0, Medium = 1, High = 2, VeryHigh = 3 }
}

namespace UnityEngine
{
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3, Rectangle = 3, Disc = 4 }

	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }

	public enum LightRenderMode { Auto = 0, ForcePixel = 1, ForceVertex = 2 }

	public enum LightmapBakeType { Realtime = 4, Baked = 2, Mixed = 1 }

	public enum LODFadeMode { None = 0, CrossFade = 1, SpeedTree = 2 }

	public sealed class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float bounceIntensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
		public float innerSpotAngle { get; set; } = 21.8f;
		public float colorTemperature { get; set; } = 6570f;
		public bool useColorTemperature { get; set; }
		public LightShadows shadows { get; set; }
		public float shadowStrength { get; set; } = 1f;
		public float shadowBias { get; set; } = 0.05f;
		public float shadowNormalBias { get; set; } = 0.4f;
		public float shadowNearPlane { get; set; } = 0.2f;
		public LightShadowResolution shadowResolution { get; set; } = LightShadowResolution.FromQualitySettings;
		public int shadowCustomResolution { get; set; } = -1;
		public int cullingMask { get; set; } = -1;
		public int renderingLayerMask { get; set; } = 1;
		public LightRenderMode renderMode { get; set; }
		public LightmapBakeType lightmapBakeType { get; set; } = LightmapBakeType.Realtime;
		public Texture cookie { get; set; }
		public float cookieSize { get; set; } = 10f;
		public Flare flare { get; set; }
		public Vector2 areaSize { get; set; } = Vector2.one;
		public bool isBaked { get { return lightmapBakeType != LightmapBakeType.Realtime; } }

		public static Light[] GetLights(LightType type, int layer)
		{
			System.Collections.Generic.List<Light> result = new System.Collections.Generic.List<Light>();
			foreach (Light l in FindObjectsOfType<Light>())
				if (l.type == type && (l.cullingMask & (1 << layer)) != 0)
					result.Add(l);
			return result.ToArray();
		}
	}

	public sealed class Flare : Object
	{
	}

	public sealed class LensFlare : Behaviour
	{
		public Flare flare { get; set; }
		public float brightness { get; set; } = 1f;
		public float fadeSpeed { get; set; } = 3f;
		public Color color { get; set; } = Color.white;
	}

	public sealed class Skybox : Behaviour
	{
		public Material material { get; set; }
	}

	[Serializable]
	public struct LOD
	{
		public float screenRelativeTransitionHeight;
		public float fadeTransitionWidth;
		public Renderer[] renderers;

		public LOD(float screenRelativeTransitionHeight, Renderer[] renderers)
		{
			this.screenRelativeTransitionHeight = screenRelativeTransitionHeight;
			fadeTransitionWidth = 0f;
			this.renderers = renderers;
		}
	}

	public sealed class LODGroup : Component
	{
		LOD[] m_Lods = new LOD[0];
		int m_ForcedLod = -1;

		public bool enabled { get; set; } = true;
		public Vector3 localReferencePoint { get; set; }
		public float size { get; set; } = 1f;
		public LODFadeMode fadeMode { get; set; }
		public bool animateCrossFading { get; set; }
		public int lodCount { get { return m_Lods.Length; } }
		public static float crossFadeAnimationDuration { get; set; } = 0.5f;

		public LOD[] GetLODs()
		{
			return (LOD[])m_Lods.Clone();
		}

		public void SetLODs(LOD[] lods)
		{
			m_Lods = lods == null ? new LOD[0] : (LOD[])lods.Clone();
			ApplyForced();
		}

		public void RecalculateBounds()
		{
		}

		public void ForceLOD(int index)
		{
			m_ForcedLod = index;
			ApplyForced();
		}

		void ApplyForced()
		{
			if (m_ForcedLod < 0)
				return;
			for (int i = 0; i < m_Lods.Length; i++)
			{
				if (m_Lods[i].renderers == null)
					continue;
				foreach (Renderer r in m_Lods[i].renderers)
					if (r != null)
						r.enabled = i == m_ForcedLod;
			}
		}
	}
}
