// Stand-in of the Unity engine: Shader, property ids, global shader values and keywords.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
		static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		static readonly PropertyStore s_Globals = new PropertyStore();
		static readonly HashSet<string> s_GlobalKeywords = new HashSet<string>();
		static int s_GlobalMaximumLOD = int.MaxValue;

		int m_RenderQueue = 2000;

		Shader()
		{
		}

		internal Shader(string name)
		{
			this.name = name;
		}

		public int renderQueue { get { return m_RenderQueue; } internal set { m_RenderQueue = value; } }

		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			Shader shader;
			if (!s_Shaders.TryGetValue(name, out shader) || shader == null)
			{
				shader = new Shader(name);
				if (name.Contains("Transparent") || name.StartsWith("Sprites/") || name.StartsWith("UI/") || name.StartsWith("Particles/"))
					shader.m_RenderQueue = 3000;
				s_Shaders[name] = shader;
			}
			return shader;
		}

		internal static void ResetAll()
		{
			s_Shaders.Clear();
			s_Globals.Clear();
			s_GlobalKeywords.Clear();
			s_GlobalMaximumLOD = int.MaxValue;
		}

		public static int PropertyToID(string name)
		{
			if (name == null)
				name = "";
			lock (s_Ids)
			{
				int id;
				if (!s_Ids.TryGetValue(name, out id))
				{
					id = s_Ids.Count + 1;
					s_Ids[name] = id;
					s_Names[id] = name;
				}
				return id;
			}
		}
		public static void SetGlobalVector(int nameID, Vector4 value) { s_Globals.SetVector(nameID, value); }
		public static Vector4 GetGlobalVector(string name) { return s_Globals.GetVector(PropertyToID(name)); }
	}

	// The values set on a material, a property block or the global shader state, by property id.
	[Serializable]
	internal class PropertyStore
	{
		internal Dictionary<int, float> m_Floats = new Dictionary<int, float>();
		internal Dictionary<int, Vector4> m_Vectors = new Dictionary<int, Vector4>();
		internal Dictionary<int, Texture> m_Textures = new Dictionary<int, Texture>();
		internal Dictionary<int, Vector4> m_TextureST = new Dictionary<int, Vector4>();
		internal Dictionary<int, Matrix4x4> m_Matrices = new Dictionary<int, Matrix4x4>();
		internal Dictionary<int, float[]> m_FloatArrays = new Dictionary<int, float[]>();
		internal Dictionary<int, Vector4[]> m_VectorArrays = new Dictionary<int, Vector4[]>();
		internal Dictionary<int, Matrix4x4[]> m_MatrixArrays = new Dictionary<int, Matrix4x4[]>();

		public bool Has(int id)
		{
			return m_Floats.ContainsKey(id) || m_Vectors.ContainsKey(id) || m_Textures.ContainsKey(id) || m_Matrices.ContainsKey(id) || m_FloatArrays.ContainsKey(id) || m_VectorArrays.ContainsKey(id) || m_MatrixArrays.ContainsKey(id);
		}

		public void Clear()
		{
			m_Floats.Clear();
			m_Vectors.Clear();
			m_Textures.Clear();
			m_TextureST.Clear();
			m_Matrices.Clear();
			m_FloatArrays.Clear();
			m_VectorArrays.Clear();
			m_MatrixArrays.Clear();
		}

		public void CopyFrom(PropertyStore other)
		{
			Clear();
			foreach (KeyValuePair<int, float> p in other.m_Floats) m_Floats[p.Key] = p.Value;
			foreach (KeyValuePair<int, Vector4> p in other.m_Vectors) m_Vectors[p.Key] = p.Value;
			foreach (KeyValuePair<int, Texture> p in other.m_Textures) m_Textures[p.Key] = p.Value;
			foreach (KeyValuePair<int, Vector4> p in other.m_TextureST) m_TextureST[p.Key] = p.Value;
			foreach (KeyValuePair<int, Matrix4x4> p in other.m_Matrices) m_Matrices[p.Key] = p.Value;
			foreach (KeyValuePair<int, float[]> p in other.m_FloatArrays) m_FloatArrays[p.Key] = (float[])p.Value.Clone();
			foreach (KeyValuePair<int, Vector4[]> p in other.m_VectorArrays) m_VectorArrays[p.Key] = (Vector4[])p.Value.Clone();
			foreach (KeyValuePair<int, Matrix4x4[]> p in other.m_MatrixArrays) m_MatrixArrays[p.Key] = (Matrix4x4[])p.Value.Clone();
		}

		public void SetFloat(int id, float value) { m_Floats[id] = value; }
		public float GetFloat(int id) { float v; return m_Floats.TryGetValue(id, out v) ? v : 0f; }
		public void SetVector(int id, Vector4 value) { m_Vectors[id] = value; }
		public Vector4 GetVector(int id) { Vector4 v; return m_Vectors.TryGetValue(id, out v) ? v : Vector4.zero; }
		public void SetTexture(int id, Texture value) { m_Textures[id] = value; }
		public Texture GetTexture(int id) { Texture v; return m_Textures.TryGetValue(id, out v) ? v : null; }

		public Vector4 GetTextureST(int id)
		{
			Vector4 v;
			return m_TextureST.TryGetValue(id, out v) ? v : new Vector4(1f, 1f, 0f, 0f);
		}

		public void SetTextureScale(int id, Vector2 scale)
		{
			Vector4 st = GetTextureST(id);
			m_TextureST[id] = new Vector4(scale.x, scale.y, st.z, st.w);
		}

		public void SetTextureOffset(int id, Vector2 offset)
		{
			Vector4 st = GetTextureST(id);
			m_TextureST[id] = new Vector4(st.x, st.y, offset.x, offset.y);
		}
	}
}
