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
		public bool isSupported { get { return true; } }
		public int maximumLOD { get; set; } = int.MaxValue;
		public int passCount { get { return 1; } }

		public static int globalMaximumLOD
		{
			get { return s_GlobalMaximumLOD; }
			set { s_GlobalMaximumLOD = value; }
		}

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

		internal static string IdToName(int id)
		{
			string name;
			return s_Names.TryGetValue(id, out name) ? name : null;
		}

		public int FindPropertyIndex(string propertyName)
		{
			return -1;
		}

		public static void EnableKeyword(string keyword) { s_GlobalKeywords.Add(keyword); }
		public static void DisableKeyword(string keyword) { s_GlobalKeywords.Remove(keyword); }
		public static bool IsKeywordEnabled(string keyword) { return s_GlobalKeywords.Contains(keyword); }

		public static void SetGlobalFloat(string name, float value) { s_Globals.SetFloat(PropertyToID(name), value); }
		public static void SetGlobalFloat(int nameID, float value) { s_Globals.SetFloat(nameID, value); }
		public static void SetGlobalInt(string name, int value) { s_Globals.SetFloat(PropertyToID(name), value); }
		public static void SetGlobalInt(int nameID, int value) { s_Globals.SetFloat(nameID, value); }
		public static void SetGlobalVector(string name, Vector4 value) { s_Globals.SetVector(PropertyToID(name), value); }
		public static void SetGlobalVector(int nameID, Vector4 value) { s_Globals.SetVector(nameID, value); }
		public static void SetGlobalColor(string name, Color value) { s_Globals.SetVector(PropertyToID(name), value); }
		public static void SetGlobalColor(int nameID, Color value) { s_Globals.SetVector(nameID, value); }
		public static void SetGlobalTexture(string name, Texture value) { s_Globals.SetTexture(PropertyToID(name), value); }
		public static void SetGlobalTexture(int nameID, Texture value) { s_Globals.SetTexture(nameID, value); }
		public static void SetGlobalMatrix(string name, Matrix4x4 value) { s_Globals.SetMatrix(PropertyToID(name), value); }
		public static void SetGlobalMatrix(int nameID, Matrix4x4 value) { s_Globals.SetMatrix(nameID, value); }
		public static void SetGlobalFloatArray(string name, float[] values) { s_Globals.SetFloatArray(PropertyToID(name), values); }
		public static void SetGlobalFloatArray(int nameID, float[] values) { s_Globals.SetFloatArray(nameID, values); }
		public static void SetGlobalVectorArray(string name, Vector4[] values) { s_Globals.SetVectorArray(PropertyToID(name), values); }
		public static void SetGlobalVectorArray(int nameID, Vector4[] values) { s_Globals.SetVectorArray(nameID, values); }

		public static float GetGlobalFloat(string name) { return s_Globals.GetFloat(PropertyToID(name)); }
		public static float GetGlobalFloat(int nameID) { return s_Globals.GetFloat(nameID); }
		public static int GetGlobalInt(string name) { return (int)s_Globals.GetFloat(PropertyToID(name)); }
		public static int GetGlobalInt(int nameID) { return (int)s_Globals.GetFloat(nameID); }
		public static Vector4 GetGlobalVector(string name) { return s_Globals.GetVector(PropertyToID(name)); }
		public static Vector4 GetGlobalVector(int nameID) { return s_Globals.GetVector(nameID); }
		public static Color GetGlobalColor(string name) { return s_Globals.GetVector(PropertyToID(name)); }
		public static Color GetGlobalColor(int nameID) { return s_Globals.GetVector(nameID); }
		public static Texture GetGlobalTexture(string name) { return s_Globals.GetTexture(PropertyToID(name)); }
		public static Texture GetGlobalTexture(int nameID) { return s_Globals.GetTexture(nameID); }
		public static Matrix4x4 GetGlobalMatrix(string name) { return s_Globals.GetMatrix(PropertyToID(name)); }
		public static Matrix4x4 GetGlobalMatrix(int nameID) { return s_Globals.GetMatrix(nameID); }

		public static void WarmupAllShaders()
		{
		}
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

		public bool isEmpty
		{
			get { return m_Floats.Count == 0 && m_Vectors.Count == 0 && m_Textures.Count == 0 && m_TextureST.Count == 0 && m_Matrices.Count == 0 && m_FloatArrays.Count == 0 && m_VectorArrays.Count == 0 && m_MatrixArrays.Count == 0; }
		}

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
		public void SetMatrix(int id, Matrix4x4 value) { m_Matrices[id] = value; }
		public Matrix4x4 GetMatrix(int id) { Matrix4x4 v; return m_Matrices.TryGetValue(id, out v) ? v : Matrix4x4.identity; }
		public void SetFloatArray(int id, float[] values) { m_FloatArrays[id] = values == null ? new float[0] : (float[])values.Clone(); }
		public float[] GetFloatArray(int id) { float[] v; return m_FloatArrays.TryGetValue(id, out v) ? (float[])v.Clone() : null; }
		public void SetVectorArray(int id, Vector4[] values) { m_VectorArrays[id] = values == null ? new Vector4[0] : (Vector4[])values.Clone(); }
		public Vector4[] GetVectorArray(int id) { Vector4[] v; return m_VectorArrays.TryGetValue(id, out v) ? (Vector4[])v.Clone() : null; }
		public void SetMatrixArray(int id, Matrix4x4[] values) { m_MatrixArrays[id] = values == null ? new Matrix4x4[0] : (Matrix4x4[])values.Clone(); }
		public Matrix4x4[] GetMatrixArray(int id) { Matrix4x4[] v; return m_MatrixArrays.TryGetValue(id, out v) ? (Matrix4x4[])v.Clone() : null; }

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
