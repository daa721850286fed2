// Stand-in of the Unity engine: Material and MaterialPropertyBlock, keeping every value set on them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum MaterialGlobalIlluminationFlags { None = 0, RealtimeEmissive = 1, BakedEmissive = 2, AnyEmissive = 3, EmissiveIsBlack = 4 }

	public class Material : Object
	{
		static readonly int s_ColorId = Shader.PropertyToID("_Color");
		static readonly int s_MainTexId = Shader.PropertyToID("_MainTex");

		Shader m_Shader;
		PropertyStore m_Properties = new PropertyStore();
		List<string> m_Keywords = new List<string>();
		int m_RenderQueue = -1;

		Material()
		{
		}

		public Material(Shader shader)
		{
			m_Shader = shader;
			name = shader == null ? "" : shader.name;
			m_Properties.SetVector(s_ColorId, Color.white);
			m_Properties.SetTexture(s_MainTexId, null);
		}

		public Material(Material source)
		{
			name = source.name;
			CopyPropertiesFromMaterial(source);
		}

		public Shader shader
		{
			get { return m_Shader; }
			set { m_Shader = value; }
		}

		public Color color
		{
			get { return GetColor(s_ColorId); }
			set { SetColor(s_ColorId, value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture(s_MainTexId); }
			set { SetTexture(s_MainTexId, value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset(s_MainTexId); }
			set { SetTextureOffset(s_MainTexId, value); }
		}

		public Vector2 mainTextureScale
		{
			get { return GetTextureScale(s_MainTexId); }
			set { SetTextureScale(s_MainTexId, value); }
		}

		public int renderQueue
		{
			get { return m_RenderQueue >= 0 ? m_RenderQueue : (m_Shader != null ? m_Shader.renderQueue : 2000); }
			set { m_RenderQueue = value; }
		}

		public bool enableInstancing { get; set; }
		public MaterialGlobalIlluminationFlags globalIlluminationFlags { get; set; } = MaterialGlobalIlluminationFlags.EmissiveIsBlack;

		public void EnableKeyword(string keyword)
		{
			if (!m_Keywords.Contains(keyword))
				m_Keywords.Add(keyword);
		}

		public void DisableKeyword(string keyword)
		{
			m_Keywords.Remove(keyword);
		}

		public bool HasProperty(string name) { return HasProperty(Shader.PropertyToID(name)); }
		public bool HasProperty(int nameID) { return m_Properties.Has(nameID); }

		public void SetFloat(string name, float value) { m_Properties.SetFloat(Shader.PropertyToID(name), value); }
		public void SetFloat(int nameID, float value) { m_Properties.SetFloat(nameID, value); }
		public float GetFloat(string name) { return m_Properties.GetFloat(Shader.PropertyToID(name)); }
		public float GetFloat(int nameID) { return m_Properties.GetFloat(nameID); }
		public void SetInt(string name, int value) { m_Properties.SetFloat(Shader.PropertyToID(name), value); }
		public void SetInt(int nameID, int value) { m_Properties.SetFloat(nameID, value); }
		public int GetInt(int nameID) { return (int)m_Properties.GetFloat(nameID); }
		public void SetColor(string name, Color value) { m_Properties.SetVector(Shader.PropertyToID(name), value); }
		public void SetColor(int nameID, Color value) { m_Properties.SetVector(nameID, value); }
		public Color GetColor(string name) { return m_Properties.GetVector(Shader.PropertyToID(name)); }
		public Color GetColor(int nameID) { return m_Properties.GetVector(nameID); }
		public void SetVector(int nameID, Vector4 value) { m_Properties.SetVector(nameID, value); }
		public Vector4 GetVector(string name) { return m_Properties.GetVector(Shader.PropertyToID(name)); }
		public void SetTexture(string name, Texture value) { m_Properties.SetTexture(Shader.PropertyToID(name), value); }
		public void SetTexture(int nameID, Texture value) { m_Properties.SetTexture(nameID, value); }
		public Texture GetTexture(string name) { return m_Properties.GetTexture(Shader.PropertyToID(name)); }
		public Texture GetTexture(int nameID) { return m_Properties.GetTexture(nameID); }
		public Vector2 GetTextureOffset(int nameID) { Vector4 st = m_Properties.GetTextureST(nameID); return new Vector2(st.z, st.w); }
		public Vector2 GetTextureScale(int nameID) { Vector4 st = m_Properties.GetTextureST(nameID); return new Vector2(st.x, st.y); }
		public void SetTextureOffset(int nameID, Vector2 value) { m_Properties.SetTextureOffset(nameID, value); }
		public void SetTextureScale(int nameID, Vector2 value) { m_Properties.SetTextureScale(nameID, value); }

		public string GetTag(string tag, bool searchFallbacks)
		{
			return GetTag(tag, searchFallbacks, "");
		}

		public string GetTag(string tag, bool searchFallbacks, string defaultValue)
		{
			string value;
			return m_Tags != null && m_Tags.TryGetValue(tag, out value) ? value : defaultValue;
		}

		public void SetOverrideTag(string tag, string val)
		{
			if (m_Tags == null)
				m_Tags = new Dictionary<string, string>();
			m_Tags[tag] = val;
		}

		Dictionary<string, string> m_Tags;

		public void CopyPropertiesFromMaterial(Material mat)
		{
			if (mat == null)
				return;
			m_Shader = mat.m_Shader;
			m_Properties.CopyFrom(mat.m_Properties);
			m_Keywords = new List<string>(mat.m_Keywords);
			m_RenderQueue = mat.m_RenderQueue;
			m_Tags = mat.m_Tags == null ? null : new Dictionary<string, string>(mat.m_Tags);
			enableInstancing = mat.enableInstancing;
			globalIlluminationFlags = mat.globalIlluminationFlags;
		}

		public void Lerp(Material start, Material end, float t)
		{
			PropertyStore a = start.m_Properties;
			PropertyStore b = end.m_Properties;
			foreach (KeyValuePair<int, float> p in a.m_Floats)
			{
				float other;
				m_Properties.SetFloat(p.Key, b.m_Floats.TryGetValue(p.Key, out other) ? Mathf.Lerp(p.Value, other, t) : p.Value);
			}
			foreach (KeyValuePair<int, Vector4> p in a.m_Vectors)
			{
				Vector4 other;
				m_Properties.SetVector(p.Key, b.m_Vectors.TryGetValue(p.Key, out other) ? Vector4.Lerp(p.Value, other, t) : p.Value);
			}
			foreach (KeyValuePair<int, Vector4> p in a.m_TextureST)
			{
				Vector4 other;
				m_Properties.m_TextureST[p.Key] = b.m_TextureST.TryGetValue(p.Key, out other) ? Vector4.Lerp(p.Value, other, t) : p.Value;
			}
		}

		internal Material MakeInstance()
		{
			Material copy = new Material(this);
			copy.name = name + " (Instance)";
			return copy;
		}
	}

	public sealed class MaterialPropertyBlock
	{
		internal PropertyStore m_Properties = new PropertyStore();

		public void Clear()
		{
			m_Properties.Clear();
		}
	}
}
