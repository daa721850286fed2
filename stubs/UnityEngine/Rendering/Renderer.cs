// Stand-in of the Unity engine: Renderer and its kinds (mesh, skinned, sprite, line, trail), keeping what is set on them.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }

	public enum LightProbeUsage { Off = 0, BlendProbes = 1, UseProxyVolume = 2, CustomProvided = 4 }

	public enum ReflectionProbeUsage { Off = 0, BlendProbes = 1, BlendProbesAndSkybox = 2, Simple = 3 }

	public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }

	public enum DefaultReflectionMode { Skybox = 0, Custom = 1 }

	public enum BlendMode { Zero = 0, One = 1, DstColor = 2, SrcColor = 3, OneMinusDstColor = 4, SrcAlpha = 5, OneMinusSrcColor = 6, DstAlpha = 7, OneMinusDstAlpha = 8, SrcAlphaSaturate = 9, OneMinusSrcAlpha = 10 }

	public enum CompareFunction { Disabled = 0, Never = 1, Less = 2, Equal = 3, LessEqual = 4, Greater = 5, NotEqual = 6, GreaterEqual = 7, Always = 8 }

	public enum CullMode { Off = 0, Front = 1, Back = 2 }

	public enum RenderQueue { Background = 1000, Geometry = 2000, AlphaTest = 2450, GeometryLast = 2500, Transparent = 3000, Overlay = 4000 }

	public enum ShadowSamplingMode { CompareDepths = 0, RawDepth = 1, None = 2 }

	public enum OpaqueSortMode { Default = 0, FrontToBack = 1, NoDistanceSort = 2 }
}

namespace UnityEngine
{
	public enum MotionVectorGenerationMode { Camera = 0, Object = 1, ForceNoMotion = 2 }

	public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }

	public enum SpriteTileMode { Continuous = 0, Adaptive = 1 }

	public enum SpriteMaskInteraction { None = 0, VisibleInsideMask = 1, VisibleOutsideMask = 2 }

	public enum SpriteSortPoint { Center = 0, Pivot = 1 }

	public enum LineAlignment { View = 0, Local = 1, TransformZ = 1 }

	public enum LineTextureMode { Stretch = 0, Tile = 1, DistributePerSegment = 2, RepeatPerSegment = 3 }

	public enum SkinQuality { Auto = 0, Bone1 = 1, Bones2 = 2, Bones4 = 4 }

	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material[] m_Materials = new Material[0];
		bool m_Instanced;
		MaterialPropertyBlock m_PropertyBlock;
		Dictionary<int, MaterialPropertyBlock> m_MaterialPropertyBlocks;
		int m_SortingLayerID;
		internal Bounds m_LocalBounds = new Bounds(Vector3.zero, Vector3.one);

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public bool isVisible
		{
			get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; }
		}

		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public bool receiveShadows { get; set; } = true;
		public MotionVectorGenerationMode motionVectorGenerationMode { get; set; } = MotionVectorGenerationMode.Object;
		public LightProbeUsage lightProbeUsage { get; set; } = LightProbeUsage.BlendProbes;
		public ReflectionProbeUsage reflectionProbeUsage { get; set; } = ReflectionProbeUsage.BlendProbes;
		public Transform probeAnchor { get; set; }
		public GameObject lightProbeProxyVolumeOverride { get; set; }
		public bool allowOcclusionWhenDynamic { get; set; } = true;
		public int sortingOrder { get; set; }
		public uint renderingLayerMask { get; set; } = 1;
		public int rendererPriority { get; set; }
		public int lightmapIndex { get; set; } = -1;
		public int realtimeLightmapIndex { get; set; } = -1;
		public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);
		public Vector4 realtimeLightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);
		public bool isPartOfStaticBatch { get { return false; } }
		public bool forceRenderingOff { get; set; }

		public bool useLightProbes
		{
			get { return lightProbeUsage != LightProbeUsage.Off; }
			set { lightProbeUsage = value ? LightProbeUsage.BlendProbes : LightProbeUsage.Off; }
		}

		public int sortingLayerID
		{
			get { return m_SortingLayerID; }
			set { m_SortingLayerID = value; }
		}

		public string sortingLayerName
		{
			get { return SortingLayer.IDToName(m_SortingLayerID); }
			set { m_SortingLayerID = SortingLayer.NameToID(value); }
		}

		public Matrix4x4 localToWorldMatrix { get { return transform.localToWorldMatrix; } }
		public Matrix4x4 worldToLocalMatrix { get { return transform.worldToLocalMatrix; } }

		public virtual Bounds bounds
		{
			get
			{
				Matrix4x4 m = transform.localToWorldMatrix;
				Bounds local = LocalBounds;
				Vector3 center = m.MultiplyPoint3x4(local.center);
				Vector3 e = local.extents;
				Vector3 x = m.MultiplyVector(new Vector3(e.x, 0f, 0f));
				Vector3 y = m.MultiplyVector(new Vector3(0f, e.y, 0f));
				Vector3 z = m.MultiplyVector(new Vector3(0f, 0f, e.z));
				Vector3 extents = new Vector3(
					Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x),
					Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y),
					Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
				return new Bounds(center, extents * 2f);
			}
		}

		public Bounds localBounds
		{
			get { return LocalBounds; }
			set { m_LocalBounds = value; }
		}

		internal virtual Bounds LocalBounds
		{
			get { return m_LocalBounds; }
		}

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				if (m_Materials.Length == 0)
					m_Materials = new Material[1];
				else
					m_Materials = (Material[])m_Materials.Clone();
				m_Materials[0] = value;
				m_Instanced = false;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set
			{
				m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
				m_Instanced = false;
			}
		}

		public Material material
		{
			get
			{
				MakeInstances();
				return m_Materials.Length > 0 ? m_Materials[0] : null;
			}
			set
			{
				sharedMaterial = value;
				m_Instanced = true;
			}
		}

		public Material[] materials
		{
			get
			{
				MakeInstances();
				return (Material[])m_Materials.Clone();
			}
			set
			{
				sharedMaterials = value;
				m_Instanced = true;
			}
		}

		void MakeInstances()
		{
			if (m_Instanced)
				return;
			m_Instanced = true;
			Material[] copies = new Material[m_Materials.Length];
			for (int i = 0; i < copies.Length; i++)
				copies[i] = m_Materials[i] == null ? null : m_Materials[i].MakeInstance();
			m_Materials = copies;
		}

		public void GetMaterials(List<Material> m)
		{
			m.Clear();
			m.AddRange(materials);
		}

		public void GetSharedMaterials(List<Material> m)
		{
			m.Clear();
			m.AddRange(m_Materials);
		}

		public bool HasPropertyBlock()
		{
			return m_PropertyBlock != null && !m_PropertyBlock.isEmpty;
		}

		public void SetPropertyBlock(MaterialPropertyBlock properties)
		{
			if (properties == null)
			{
				m_PropertyBlock = null;
				return;
			}
			if (m_PropertyBlock == null)
				m_PropertyBlock = new MaterialPropertyBlock();
			m_PropertyBlock.CopyFrom(properties);
		}

		public void SetPropertyBlock(MaterialPropertyBlock properties, int materialIndex)
		{
			if (m_MaterialPropertyBlocks == null)
				m_MaterialPropertyBlocks = new Dictionary<int, MaterialPropertyBlock>();
			if (properties == null)
			{
				m_MaterialPropertyBlocks.Remove(materialIndex);
				return;
			}
			MaterialPropertyBlock block = new MaterialPropertyBlock();
			block.CopyFrom(properties);
			m_MaterialPropertyBlocks[materialIndex] = block;
		}

		public void GetPropertyBlock(MaterialPropertyBlock dest)
		{
			if (m_PropertyBlock == null)
				dest.Clear();
			else
				dest.CopyFrom(m_PropertyBlock);
		}

		public void GetPropertyBlock(MaterialPropertyBlock dest, int materialIndex)
		{
			MaterialPropertyBlock block;
			if (m_MaterialPropertyBlocks != null && m_MaterialPropertyBlocks.TryGetValue(materialIndex, out block))
				dest.CopyFrom(block);
			else
				dest.Clear();
		}

		public void GetClosestReflectionProbes(List<ReflectionProbeBlendInfo> result)
		{
			result.Clear();
		}
	}

	public struct ReflectionProbeBlendInfo
	{
		public ReflectionProbe probe;
		public float weight;
	}

	public sealed class ReflectionProbe : Behaviour
	{
		public Vector3 size { get; set; } = new Vector3(10f, 10f, 10f);
		public Vector3 center { get; set; }
		public float intensity { get; set; } = 1f;
		public Texture customBakedTexture { get; set; }
		public Texture bakedTexture { get; set; }

		public int RenderProbe()
		{
			return 1;
		}
	}

	public sealed class MeshRenderer : Renderer
	{
		public Mesh additionalVertexStreams { get; set; }
		public int subMeshStartIndex { get { return 0; } }

		internal override Bounds LocalBounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				if (filter != null && filter.sharedMesh != null)
					return filter.sharedMesh.bounds;
				return m_LocalBounds;
			}
		}
	}

	public class SkinnedMeshRenderer : Renderer
	{
		Mesh m_SharedMesh;
		Transform[] m_Bones = new Transform[0];
		List<float> m_BlendShapeWeights = new List<float>();

		public Mesh sharedMesh
		{
			get { return m_SharedMesh; }
			set
			{
				m_SharedMesh = value;
				if (value != null)
				{
					m_LocalBounds = value.bounds;
					while (m_BlendShapeWeights.Count < value.blendShapeCount)
						m_BlendShapeWeights.Add(0f);
				}
			}
		}

		public Transform[] bones
		{
			get { return (Transform[])m_Bones.Clone(); }
			set { m_Bones = value == null ? new Transform[0] : (Transform[])value.Clone(); }
		}

		public Transform rootBone { get; set; }
		public SkinQuality quality { get; set; }
		public bool updateWhenOffscreen { get; set; }
		public bool skinnedMotionVectors { get; set; } = true;

		internal override Bounds LocalBounds
		{
			get { return m_LocalBounds; }
		}

		public override Bounds bounds
		{
			get
			{
				if (rootBone == null)
					return base.bounds;
				Bounds b = m_LocalBounds;
				Matrix4x4 m = rootBone.localToWorldMatrix;
				Bounds world = new Bounds(m.MultiplyPoint3x4(b.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = b.center + Vector3.Scale(b.extents, new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f));
					world.Encapsulate(m.MultiplyPoint3x4(corner));
				}
				return world;
			}
		}

		public float GetBlendShapeWeight(int index)
		{
			return index >= 0 && index < m_BlendShapeWeights.Count ? m_BlendShapeWeights[index] : 0f;
		}

		public void SetBlendShapeWeight(int index, float value)
		{
			if (index < 0)
				return;
			while (m_BlendShapeWeights.Count <= index)
				m_BlendShapeWeights.Add(0f);
			m_BlendShapeWeights[index] = value;
		}

		public void BakeMesh(Mesh mesh)
		{
			if (mesh == null || m_SharedMesh == null)
				return;
			mesh.Clear();
			mesh.vertices = m_SharedMesh.vertices;
			mesh.normals = m_SharedMesh.normals;
			mesh.uv = m_SharedMesh.uv;
			mesh.triangles = m_SharedMesh.triangles;
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		Sprite m_Sprite;
		Vector2 m_Size = Vector2.one;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set
			{
				m_Sprite = value;
				if (value != null && drawMode == SpriteDrawMode.Simple)
					m_Size = new Vector2(value.bounds.size.x, value.bounds.size.y);
			}
		}

		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public SpriteDrawMode drawMode { get; set; }
		public SpriteTileMode tileMode { get; set; }
		public float adaptiveModeThreshold { get; set; } = 0.5f;
		public SpriteMaskInteraction maskInteraction { get; set; }
		public SpriteSortPoint spriteSortPoint { get; set; }

		public Vector2 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		internal override Bounds LocalBounds
		{
			get
			{
				if (m_Sprite == null)
					return new Bounds(Vector3.zero, Vector3.zero);
				Bounds b = m_Sprite.bounds;
				if (drawMode != SpriteDrawMode.Simple)
					b = new Bounds(Vector3.zero, new Vector3(m_Size.x, m_Size.y, b.size.z));
				Vector3 c = b.center;
				if (flipX)
					c.x = -c.x;
				if (flipY)
					c.y = -c.y;
				b.center = c;
				return b;
			}
		}
	}

	public sealed class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[2] { Vector3.zero, new Vector3(0f, 0f, 1f) };

		public int positionCount
		{
			get { return m_Positions.Length; }
			set
			{
				value = Math.Max(0, value);
				Array.Resize(ref m_Positions, value);
			}
		}

		public int numPositions { get { return positionCount; } set { positionCount = value; } }
		public bool useWorldSpace { get; set; } = true;
		public bool loop { get; set; }
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public float widthMultiplier { get; set; } = 1f;
		public AnimationCurve widthCurve { get; set; } = AnimationCurve.Constant(0f, 1f, 1f);
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public Gradient colorGradient { get; set; } = new Gradient();
		public int numCornerVertices { get; set; }
		public int numCapVertices { get; set; }
		public LineAlignment alignment { get; set; }
		public LineTextureMode textureMode { get; set; }
		public bool generateLightingData { get; set; }
		public float shadowBias { get; set; }

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}

		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}

		public void SetVertexCount(int count)
		{
			positionCount = count;
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Length)
				throw new IndexOutOfRangeException("Index out of bounds!");
			m_Positions[index] = position;
		}

		public Vector3 GetPosition(int index)
		{
			if (index < 0 || index >= m_Positions.Length)
				throw new IndexOutOfRangeException("Index out of bounds!");
			return m_Positions[index];
		}

		public void SetPositions(Vector3[] positions)
		{
			for (int i = 0; i < positions.Length && i < m_Positions.Length; i++)
				m_Positions[i] = positions[i];
		}

		public int GetPositions(Vector3[] positions)
		{
			int n = Math.Min(positions.Length, m_Positions.Length);
			Array.Copy(m_Positions, positions, n);
			return n;
		}

		public void Simplify(float tolerance)
		{
		}

		internal override Bounds LocalBounds
		{
			get
			{
				if (m_Positions.Length == 0)
					return new Bounds();
				Bounds b = new Bounds(m_Positions[0], Vector3.zero);
				foreach (Vector3 p in m_Positions)
					b.Encapsulate(p);
				return b;
			}
		}

		public override Bounds bounds
		{
			get
			{
				if (!useWorldSpace)
					return base.bounds;
				return LocalBounds;
			}
		}
	}

	public sealed class TrailRenderer : Renderer
	{
		static readonly List<TrailRenderer> s_Trails = new List<TrailRenderer>();

		List<Vector3> m_Points = new List<Vector3>();
		List<float> m_Times = new List<float>();

		internal override void Attach(GameObject go)
		{
			base.Attach(go);
			if (!s_Trails.Contains(this))
				s_Trails.Add(this);
		}

		internal override void OnDestroyInternal()
		{
			s_Trails.Remove(this);
			base.OnDestroyInternal();
		}

		internal static void UpdateAll()
		{
			foreach (TrailRenderer t in s_Trails.ToArray())
			{
				if (!t.m_Destroyed && t.gameObject != null)
					t.Step();
			}
		}

		internal static void ResetAll()
		{
			s_Trails.Clear();
		}

		public float time { get; set; } = 5f;
		public bool emitting { get; set; } = true;
		public bool autodestruct { get; set; }
		public float minVertexDistance { get; set; } = 0.1f;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public float widthMultiplier { get; set; } = 1f;
		public AnimationCurve widthCurve { get; set; } = AnimationCurve.Constant(0f, 1f, 1f);
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public Gradient colorGradient { get; set; } = new Gradient();
		public int numCornerVertices { get; set; }
		public int numCapVertices { get; set; }
		public LineAlignment alignment { get; set; }
		public LineTextureMode textureMode { get; set; }
		public bool generateLightingData { get; set; }
		public float shadowBias { get; set; }

		bool m_HadPoints;

		public int positionCount { get { return m_Points.Count; } }

		public Vector3 GetPosition(int index)
		{
			return m_Points[index];
		}

		public int GetPositions(Vector3[] positions)
		{
			int n = Math.Min(positions.Length, m_Points.Count);
			m_Points.CopyTo(0, positions, 0, n);
			return n;
		}

		public void AddPosition(Vector3 position)
		{
			m_Points.Add(position);
			m_Times.Add(Time.time);
		}

		public void Clear()
		{
			m_Points.Clear();
			m_Times.Clear();
		}

		internal void Step()
		{
			while (m_Times.Count > 0 && Time.time - m_Times[0] > time)
			{
				m_Times.RemoveAt(0);
				m_Points.RemoveAt(0);
			}
			if (emitting && enabled && gameObject.activeInHierarchy)
			{
				Vector3 p = transform.position;
				if (m_Points.Count == 0 || (m_Points[m_Points.Count - 1] - p).magnitude >= minVertexDistance)
					AddPosition(p);
			}
			if (autodestruct && m_Points.Count == 0 && m_HadPoints)
				Destroy(gameObject);
			if (m_Points.Count > 0)
				m_HadPoints = true;
		}

		internal override Bounds LocalBounds
		{
			get
			{
				if (m_Points.Count == 0)
					return new Bounds(transform.position, Vector3.zero);
				Bounds b = new Bounds(m_Points[0], Vector3.zero);
				foreach (Vector3 p in m_Points)
					b.Encapsulate(p);
				return b;
			}
		}

		public override Bounds bounds
		{
			get { return LocalBounds; }
		}
	}

	public struct SortingLayer
	{
		static readonly List<string> s_Names = new List<string> { "Default" };

		int m_Id;

		public int id { get { return m_Id; } }
		public string name { get { return IDToName(m_Id); } }
		public int value { get { return GetLayerValueFromID(m_Id); } }

		public static SortingLayer[] layers
		{
			get
			{
				SortingLayer[] result = new SortingLayer[s_Names.Count];
				for (int i = 0; i < result.Length; i++)
					result[i].m_Id = i == 0 ? 0 : IdOf(s_Names[i]);
				return result;
			}
		}

		static int IdOf(string name)
		{
			return name == "Default" ? 0 : Shader.PropertyToID("SortingLayer:" + name);
		}

		public static int NameToID(string name)
		{
			if (string.IsNullOrEmpty(name))
				return 0;
			if (!s_Names.Contains(name))
				s_Names.Add(name);
			return IdOf(name);
		}

		public static string IDToName(int id)
		{
			foreach (string n in s_Names)
				if (IdOf(n) == id)
					return n;
			return id == 0 ? "Default" : "<unknown layer>";
		}

		public static int GetLayerValueFromID(int id)
		{
			for (int i = 0; i < s_Names.Count; i++)
				if (IdOf(s_Names[i]) == id)
					return i;
			return 0;
		}

		public static int GetLayerValueFromName(string name)
		{
			return Math.Max(0, s_Names.IndexOf(name));
		}

		public static bool IsValid(int id)
		{
			foreach (string n in s_Names)
				if (IdOf(n) == id)
					return true;
			return false;
		}
	}
}
