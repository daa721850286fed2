// Stand-in of the Unity engine: Mesh (vertex data kept in memory), MeshFilter, BoneWeight.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }

	public struct BoneWeight : IEquatable<BoneWeight>
	{
		public float weight0;
		public float weight1;
		public float weight2;
		public float weight3;
		public int boneIndex0;
		public int boneIndex1;
		public int boneIndex2;
		public int boneIndex3;

		public bool Equals(BoneWeight other)
		{
			return weight0 == other.weight0 && weight1 == other.weight1 && weight2 == other.weight2 && weight3 == other.weight3 && boneIndex0 == other.boneIndex0 && boneIndex1 == other.boneIndex1 && boneIndex2 == other.boneIndex2 && boneIndex3 == other.boneIndex3;
		}

		public override bool Equals(object other) { return other is BoneWeight w && Equals(w); }
		public override int GetHashCode() { return HashCode.Combine(weight0, weight1, boneIndex0, boneIndex1, boneIndex2, boneIndex3); }
	}

	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Vector3[] m_Normals = new Vector3[0];
		Vector4[] m_Tangents = new Vector4[0];
		Vector2[][] m_UVs = new Vector2[8][];
		Color[] m_Colors = new Color[0];
		List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
		List<MeshTopology> m_Topologies = new List<MeshTopology> { MeshTopology.Triangles };
		BoneWeight[] m_BoneWeights = new BoneWeight[0];
		Matrix4x4[] m_Bindposes = new Matrix4x4[0];
		List<string> m_BlendShapes = new List<string>();
		Bounds m_Bounds;

		public Mesh()
		{
			for (int i = 0; i < m_UVs.Length; i++)
				m_UVs[i] = new Vector2[0];
		}
		public int blendShapeCount { get { return m_BlendShapes.Count; } }

		public void AddBlendShapeFrame(string shapeName, float frameWeight, Vector3[] deltaVertices, Vector3[] deltaNormals, Vector3[] deltaTangents)
		{
			if (!m_BlendShapes.Contains(shapeName))
				m_BlendShapes.Add(shapeName);
		}

		public int subMeshCount
		{
			get { return m_SubMeshes.Count; }
			set
			{
				value = Math.Max(1, value);
				while (m_SubMeshes.Count > value)
				{
					m_SubMeshes.RemoveAt(m_SubMeshes.Count - 1);
					m_Topologies.RemoveAt(m_Topologies.Count - 1);
				}
				while (m_SubMeshes.Count < value)
				{
					m_SubMeshes.Add(new int[0]);
					m_Topologies.Add(MeshTopology.Triangles);
				}
			}
		}

		public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set
			{
				m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone();
				RecalculateBounds();
			}
		}

		public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return GetUV(0); } set { SetUV(0, value); } }
		public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = value == null ? new Color[0] : (Color[])value.Clone(); } }

		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				for (int i = 0; i < m_SubMeshes.Count; i++)
					if (m_Topologies[i] == MeshTopology.Triangles)
						all.AddRange(m_SubMeshes[i]);
				return all.ToArray();
			}
			set
			{
				subMeshCount = 1;
				SetTriangles(value, 0);
			}
		}

		public BoneWeight[] boneWeights { get { return (BoneWeight[])m_BoneWeights.Clone(); } set { m_BoneWeights = value == null ? new BoneWeight[0] : (BoneWeight[])value.Clone(); } }
		public Matrix4x4[] bindposes { get { return (Matrix4x4[])m_Bindposes.Clone(); } set { m_Bindposes = value == null ? new Matrix4x4[0] : (Matrix4x4[])value.Clone(); } }

		Vector2[] GetUV(int channel)
		{
			return (Vector2[])m_UVs[channel].Clone();
		}

		void SetUV(int channel, Vector2[] value)
		{
			m_UVs[channel] = value == null ? new Vector2[0] : (Vector2[])value.Clone();
		}

		public void Clear()
		{
			Clear(true);
		}

		public void Clear(bool keepVertexLayout)
		{
			m_Vertices = new Vector3[0];
			m_Normals = new Vector3[0];
			m_Tangents = new Vector4[0];
			for (int i = 0; i < m_UVs.Length; i++)
				m_UVs[i] = new Vector2[0];
			m_Colors = new Color[0];
			m_BoneWeights = new BoneWeight[0];
			for (int i = 0; i < m_SubMeshes.Count; i++)
				m_SubMeshes[i] = new int[0];
			m_Bounds = new Bounds();
		}

		public void SetVertices(List<Vector3> inVertices) { vertices = inVertices.ToArray(); }
		public void GetVertices(List<Vector3> result) { result.Clear(); result.AddRange(m_Vertices); }
		public void SetNormals(List<Vector3> inNormals) { normals = inNormals.ToArray(); }
		public void GetNormals(List<Vector3> result) { result.Clear(); result.AddRange(m_Normals); }
		public void SetColors(List<Color> inColors) { colors = inColors.ToArray(); }
		public void GetColors(List<Color> result) { result.Clear(); result.AddRange(m_Colors); }
		public void SetUVs(int channel, List<Vector2> uvs) { SetUV(channel, uvs.ToArray()); }
		public void GetUVs(int channel, List<Vector2> result) { result.Clear(); result.AddRange(m_UVs[channel]); }

		public void SetTriangles(int[] triangles, int submesh)
		{
			SetTriangles(triangles, submesh, true);
		}

		public void SetTriangles(int[] triangles, int submesh, bool calculateBounds)
		{
			if (submesh >= m_SubMeshes.Count)
				subMeshCount = submesh + 1;
			m_SubMeshes[submesh] = triangles == null ? new int[0] : (int[])triangles.Clone();
			m_Topologies[submesh] = MeshTopology.Triangles;
			if (calculateBounds)
				RecalculateBounds();
		}

		public void SetIndices(int[] indices, MeshTopology topology, int submesh)
		{
			SetIndices(indices, topology, submesh, true);
		}

		public void SetIndices(int[] indices, MeshTopology topology, int submesh, bool calculateBounds)
		{
			if (submesh >= m_SubMeshes.Count)
				subMeshCount = submesh + 1;
			m_SubMeshes[submesh] = indices == null ? new int[0] : (int[])indices.Clone();
			m_Topologies[submesh] = topology;
			if (calculateBounds)
				RecalculateBounds();
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0)
			{
				m_Bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			for (int i = 1; i < m_Vertices.Length; i++)
				b.Encapsulate(m_Vertices[i]);
			m_Bounds = b;
		}

		public void RecalculateNormals()
		{
			Vector3[] result = new Vector3[m_Vertices.Length];
			int[] tris = triangles;
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				int a = tris[i], b = tris[i + 1], c = tris[i + 2];
				if (a >= result.Length || b >= result.Length || c >= result.Length)
					continue;
				Vector3 n = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
				result[a] += n;
				result[b] += n;
				result[c] += n;
			}
			for (int i = 0; i < result.Length; i++)
				result[i] = result[i].normalized;
			m_Normals = result;
		}

		public void RecalculateTangents()
		{
			Vector4[] result = new Vector4[m_Vertices.Length];
			for (int i = 0; i < result.Length; i++)
			{
				Vector3 n = i < m_Normals.Length ? m_Normals[i] : Vector3.up;
				Vector3 t = Vector3.Cross(n, Vector3.forward);
				if (t.sqrMagnitude < 1e-6f)
					t = Vector3.Cross(n, Vector3.up);
				t = t.normalized;
				result[i] = new Vector4(t.x, t.y, t.z, 1f);
			}
			m_Tangents = result;
		}

		public void MarkDynamic()
		{
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_SharedMesh;
		bool m_Instanced;

		public Mesh sharedMesh
		{
			get { return m_SharedMesh; }
			set
			{
				m_SharedMesh = value;
				m_Instanced = false;
			}
		}

		public Mesh mesh
		{
			get
			{
				if (!m_Instanced)
				{
					Mesh copy = m_SharedMesh == null ? new Mesh() : Instantiate(m_SharedMesh);
					copy.name = (m_SharedMesh == null ? "" : m_SharedMesh.name) + " Instance";
					m_SharedMesh = copy;
					m_Instanced = true;
				}
				return m_SharedMesh;
			}
			set
			{
				m_SharedMesh = value;
				m_Instanced = value != null;
			}
		}
	}
}
