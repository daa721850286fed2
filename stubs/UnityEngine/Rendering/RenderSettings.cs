// Stand-in of the Unity engine: RenderSettings, QualitySettings, GL, Graphics and LightmapSettings; values are kept, nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public enum ShadowQuality { Disable = 0, HardOnly = 1, All = 2 }

	public enum ShadowResolution { Low = 0, Medium = 1, High = 2, VeryHigh = 3 }

	public enum ShadowProjection { CloseFit = 0, StableFit = 1 }

	public enum ShadowmaskMode { Shadowmask = 0, DistanceShadowmask = 1 }

	public enum AnisotropicFiltering { Disable = 0, Enable = 1, ForceEnable = 2 }

	public enum BlendWeights { OneBone = 1, TwoBones = 2, FourBones = 4 }

	public enum LightmapsMode { NonDirectional = 0, CombinedDirectional = 1 }

	public static class RenderSettings
	{
		static RenderSettings()
		{
			Reset();
		}

		internal static void Reset()
		{
			fog = false;
			fogMode = FogMode.ExponentialSquared;
			fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			fogDensity = 0.01f;
			fogStartDistance = 0f;
			fogEndDistance = 300f;
			ambientMode = AmbientMode.Skybox;
			ambientSkyColor = new Color(0.212f, 0.227f, 0.259f, 1f);
			ambientEquatorColor = new Color(0.114f, 0.125f, 0.133f, 1f);
			ambientGroundColor = new Color(0.047f, 0.043f, 0.035f, 1f);
			ambientIntensity = 1f;
			subtractiveShadowColor = new Color(0.42f, 0.478f, 0.627f, 1f);
			reflectionIntensity = 1f;
			reflectionBounces = 1;
			defaultReflectionMode = DefaultReflectionMode.Skybox;
			defaultReflectionResolution = 128;
			customReflection = null;
			skybox = null;
			sun = null;
			haloStrength = 0.5f;
			flareStrength = 1f;
			flareFadeSpeed = 3f;
		}

		public static bool fog { get; set; }
		public static FogMode fogMode { get; set; }
		public static Color fogColor { get; set; }
		public static float fogDensity { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; }
		public static AmbientMode ambientMode { get; set; }
		public static Color ambientSkyColor { get; set; }
		public static Color ambientEquatorColor { get; set; }
		public static Color ambientGroundColor { get; set; }
		public static float ambientIntensity { get; set; }
		public static Color ambientLight { get { return ambientSkyColor; } set { ambientSkyColor = value; } }
		public static Color subtractiveShadowColor { get; set; }
		public static float reflectionIntensity { get; set; }
		public static int reflectionBounces { get; set; }
		public static DefaultReflectionMode defaultReflectionMode { get; set; }
		public static int defaultReflectionResolution { get; set; }
		public static Cubemap customReflection { get; set; }
		public static Material skybox { get; set; }
		public static Light sun { get; set; }
		public static float haloStrength { get; set; }
		public static float flareStrength { get; set; }
		public static float flareFadeSpeed { get; set; }
	}

	public static class QualitySettings
	{
		static readonly string[] s_Names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
		static int s_Level;

		static QualitySettings()
		{
			Reset();
		}

		internal static void Reset()
		{
			s_Level = 5;
			ApplyLevel();
		}

		static void ApplyLevel()
		{
			pixelLightCount = s_Level < 2 ? 0 : (s_Level < 4 ? 1 : (s_Level < 5 ? 2 : 4));
			shadows = s_Level < 2 ? ShadowQuality.Disable : (s_Level < 3 ? ShadowQuality.HardOnly : ShadowQuality.All);
			shadowResolution = s_Level < 3 ? ShadowResolution.Low : (s_Level < 4 ? ShadowResolution.Medium : (s_Level < 5 ? ShadowResolution.High : ShadowResolution.VeryHigh));
			shadowProjection = ShadowProjection.StableFit;
			shadowCascades = s_Level < 4 ? 1 : (s_Level < 5 ? 2 : 4);
			shadowDistance = s_Level < 3 ? 20f : (s_Level < 4 ? 40f : 150f);
			shadowNearPlaneOffset = 3f;
			shadowCascade2Split = 1f / 3f;
			shadowCascade4Split = new Vector3(0.067f, 0.2f, 0.467f);
			shadowmaskMode = ShadowmaskMode.DistanceShadowmask;
			softParticles = s_Level >= 4;
			softVegetation = s_Level >= 4;
			realtimeReflectionProbes = s_Level >= 3;
			billboardsFaceCameraPosition = s_Level >= 3;
			vSyncCount = s_Level < 2 ? 0 : 1;
			antiAliasing = s_Level < 4 ? 0 : 2;
			anisotropicFiltering = s_Level < 3 ? AnisotropicFiltering.Disable : AnisotropicFiltering.ForceEnable;
			masterTextureLimit = s_Level < 1 ? 1 : 0;
			lodBias = s_Level < 2 ? 0.4f : (s_Level < 4 ? 1f : 2f);
			maximumLODLevel = 0;
			particleRaycastBudget = s_Level < 3 ? 64 : 1024;
			blendWeights = s_Level < 3 ? BlendWeights.TwoBones : BlendWeights.FourBones;
			asyncUploadTimeSlice = 2;
			asyncUploadBufferSize = 16;
			resolutionScalingFixedDPIFactor = 1f;
		}

		public static void SetQualityLevel(int index)
		{
			SetQualityLevel(index, true);
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			s_Level = Math.Clamp(index, 0, s_Names.Length - 1);
			ApplyLevel();
		}

		public static int pixelLightCount { get; set; }
		public static ShadowQuality shadows { get; set; }
		public static ShadowResolution shadowResolution { get; set; }
		public static ShadowProjection shadowProjection { get; set; }
		public static int shadowCascades { get; set; }
		public static float shadowDistance { get; set; }
		public static float shadowNearPlaneOffset { get; set; }
		public static float shadowCascade2Split { get; set; }
		public static Vector3 shadowCascade4Split { get; set; }
		public static ShadowmaskMode shadowmaskMode { get; set; }
		public static bool softParticles { get; set; }
		public static bool softVegetation { get; set; }
		public static bool realtimeReflectionProbes { get; set; }
		public static bool billboardsFaceCameraPosition { get; set; }
		public static int vSyncCount { get; set; }
		public static int antiAliasing { get; set; }
		public static AnisotropicFiltering anisotropicFiltering { get; set; }
		public static int masterTextureLimit { get; set; }
		public static float lodBias { get; set; }
		public static int maximumLODLevel { get; set; }
		public static int particleRaycastBudget { get; set; }
		public static BlendWeights blendWeights { get; set; }
		public static int asyncUploadTimeSlice { get; set; }
		public static int asyncUploadBufferSize { get; set; }
		public static float resolutionScalingFixedDPIFactor { get; set; }
	}

	public sealed class LightmapData
	{
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
		public static LightmapsMode lightmapsMode { get; set; } = LightmapsMode.CombinedDirectional;

		internal static void Reset()
		{
			lightmaps = new LightmapData[0];
			lightmapsMode = LightmapsMode.CombinedDirectional;
		}
	}

	public static class GL
	{
		static readonly Stack<Matrix4x4> s_Matrices = new Stack<Matrix4x4>();

		public static bool invertCulling { get; set; }
		public static bool wireframe { get; set; }
		public static Matrix4x4 modelview { get; set; } = Matrix4x4.identity;

		internal static void Reset()
		{
			s_Matrices.Clear();
			invertCulling = false;
			wireframe = false;
			modelview = Matrix4x4.identity;
		}
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { Clear(clearDepth, clearColor, backgroundColor, 1f); }

		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth)
		{
			if (clearColor && RenderTexture.active != null)
				RenderTexture.active.m_Clear = backgroundColor;
		}
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest)
		{
			CopyClear(source, dest);
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
			CopyClear(source, dest);
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
		{
			CopyClear(source, dest);
		}

		public static void Blit(Texture source, Material mat)
		{
		}

		public static void Blit(Texture source, Material mat, int pass)
		{
		}

		public static void Blit(Texture source, RenderTexture dest, Vector2 scale, Vector2 offset)
		{
			CopyClear(source, dest);
		}

		static void CopyClear(Texture source, RenderTexture dest)
		{
			RenderTexture src = source as RenderTexture;
			if (src != null && dest != null)
				dest.m_Clear = src.m_Clear;
		}

		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera, int submeshIndex, MaterialPropertyBlock properties, bool castShadows, bool receiveShadows = true)
		{
		}
	}
}
