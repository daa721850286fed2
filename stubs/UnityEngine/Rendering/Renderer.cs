// Stand-in of the Unity engine: Renderer and its kinds (mesh, skinned, sprite, line, trail), keeping what is set on them.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
	public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }

	public enum DefaultReflectionMode { Skybox = 0, Custom = 1 }

	public enum BlendMode { Zero = 0, One = 1, DstColor = 2, SrcColor = 3, OneMinusDstColor = 4, SrcAlpha = 5, OneMinusSrcColor = 6, DstAlpha = 7, OneMinusDstAlpha = 8, SrcAlphaSaturate = 9, OneMinusSrcAlpha = 10 }

	public enum RenderQueue { Background = 1000, Geometry = 2000, AlphaTest = 2450, GeometryLast = 2500, Transparent = 3000, Overlay = 4000 }
}

namespace UnityEngine
{
	public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }

	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material[] m_Materials = new Material[0];
		bool m_Instanced;
		internal Bounds m_LocalBounds = new Bounds(Vector3.zero, Vector3.one);

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public Matrix4x4 localToWorldMatrix { get { return transform.localToWorldMatrix; } }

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
	}

	public sealed class MeshRenderer : Renderer
	{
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

		public Transform rootBone { get; set; }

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
		public bool useWorldSpace { get; set; } = true;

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

		bool m_HadPoints;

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
}
