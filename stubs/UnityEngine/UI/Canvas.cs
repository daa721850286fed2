// Stand-in of the Unity engine: Canvas, CanvasGroup and CanvasRenderer, the holders of UI drawing state.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

	[System.Flags]
	public enum AdditionalCanvasShaderChannels { None = 0, TexCoord1 = 1, TexCoord2 = 2, TexCoord3 = 4, Normal = 8, Tangent = 16 }

	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public delegate void WillRenderCanvases();

		public static event WillRenderCanvases willRenderCanvases;

		float m_ScaleFactor = 1f;
		int m_SortingOrder;
		bool m_OverrideSorting;

		public RenderMode renderMode { get; set; }

		public Camera worldCamera { get; set; }

		public float planeDistance { get; set; } = 100f;

		public bool pixelPerfect { get; set; }

		public bool overridePixelPerfect { get; set; }

		public float referencePixelsPerUnit { get; set; } = 100f;

		public int targetDisplay { get; set; }

		public string sortingLayerName { get; set; } = "Default";

		public int sortingLayerID { get; set; }

		public float normalizedSortingGridSize { get; set; } = 0.1f;

		public AdditionalCanvasShaderChannels additionalShaderChannels { get; set; }

		public bool vertexColorAlwaysGammaSpace { get; set; }

		public float scaleFactor
		{
			get { return m_ScaleFactor; }
			set { m_ScaleFactor = value > 0f ? value : 1f; }
		}

		public bool isRootCanvas
		{
			get
			{
				Transform p = transform.parent;
				return p == null || p.GetComponentInParent<Canvas>() == null;
			}
		}

		public Canvas rootCanvas
		{
			get
			{
				Canvas root = this;
				for (Transform t = transform.parent; t != null; t = t.parent)
				{
					Canvas c = t.GetComponent<Canvas>();
					if (c != null)
						root = c;
				}
				return root;
			}
		}

		public bool overrideSorting
		{
			get { return isRootCanvas || m_OverrideSorting; }
			set { m_OverrideSorting = value; }
		}

		public int sortingOrder
		{
			get
			{
				if (isRootCanvas || m_OverrideSorting)
					return m_SortingOrder;
				Transform p = transform.parent;
				Canvas parentCanvas = p == null ? null : p.GetComponentInParent<Canvas>();
				return parentCanvas == null ? m_SortingOrder : parentCanvas.sortingOrder;
			}
			set { m_SortingOrder = value; }
		}

		public int renderOrder
		{
			get { return sortingOrder; }
		}

		public int cachedSortingLayerValue
		{
			get { return sortingLayerID; }
		}

		public Rect pixelRect
		{
			get
			{
				RectTransform rt = transform as RectTransform;
				Rect r = rt == null ? new Rect(0f, 0f, 0f, 0f) : rt.rect;
				return new Rect(0f, 0f, r.width * m_ScaleFactor, r.height * m_ScaleFactor);
			}
		}

		public static void ForceUpdateCanvases()
		{
			if (willRenderCanvases != null)
				willRenderCanvases();
			Graphic.RebuildDirty();
		}

		internal static void Reset()
		{
			willRenderCanvases = null;
		}
	}

	public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
	{
		float m_Alpha = 1f;

		public float alpha
		{
			get { return m_Alpha; }
			set { m_Alpha = Mathf.Clamp01(value); }
		}

		public bool interactable { get; set; } = true;

		public bool blocksRaycasts { get; set; } = true;

		public bool ignoreParentGroups { get; set; }

		public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
		{
			return blocksRaycasts;
		}

		internal static bool AllowsInteraction(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				bool ignoreParents = false;
				foreach (Component c in t.gameObject.m_Components)
				{
					CanvasGroup group = c as CanvasGroup;
					if (group == null || c.m_Destroyed || !group.enabled)
						continue;
					if (!group.interactable)
						return false;
					if (group.ignoreParentGroups)
						ignoreParents = true;
				}
				if (ignoreParents)
					return true;
			}
			return true;
		}

		internal static bool BlocksRaycasts(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				bool ignoreParents = false;
				foreach (Component c in t.gameObject.m_Components)
				{
					CanvasGroup group = c as CanvasGroup;
					if (group == null || c.m_Destroyed || !group.enabled)
						continue;
					if (!group.blocksRaycasts)
						return false;
					if (group.ignoreParentGroups)
						ignoreParents = true;
				}
				if (ignoreParents)
					return true;
			}
			return true;
		}
	}

	public sealed class CanvasRenderer : Component
	{
		Color m_Color = Color.white;
		readonly List<Material> m_Materials = new List<Material>();
		Texture m_Texture;
		Material m_PopMaterial;
		Rect m_ClipRect;
		bool m_HasClipping;

		[System.NonSerialized]
		internal readonly List<UIVertex> m_Vertices = new List<UIVertex>();

		[System.NonSerialized]
		internal readonly List<int> m_Indices = new List<int>();

		public bool cull { get; set; }

		public bool cullTransparentMesh { get; set; }

		public bool hasMoved { get; internal set; }

		public bool hasPopInstruction { get; set; }

		public bool hasRectClipping
		{
			get { return m_HasClipping; }
		}

		public int absoluteDepth { get; internal set; }

		public int relativeDepth { get; internal set; }

		public Rect clipRect
		{
			get { return m_ClipRect; }
		}

		public int materialCount
		{
			get { return m_Materials.Count; }
			set
			{
				while (m_Materials.Count < value)
					m_Materials.Add(null);
				if (m_Materials.Count > value)
					m_Materials.RemoveRange(value, m_Materials.Count - value);
			}
		}

		public int popMaterialCount { get; set; }

		public void SetColor(Color color)
		{
			m_Color = color;
		}

		public Color GetColor()
		{
			return m_Color;
		}

		public void SetAlpha(float alpha)
		{
			m_Color.a = alpha;
		}

		public float GetAlpha()
		{
			return m_Color.a;
		}

		public float GetInheritedAlpha()
		{
			float alpha = m_Color.a;
			for (Transform t = transform; t != null; t = t.parent)
			{
				foreach (Component c in t.gameObject.m_Components)
				{
					CanvasGroup group = c as CanvasGroup;
					if (group != null && !c.m_Destroyed && group.enabled)
						alpha *= group.alpha;
				}
			}
			return alpha;
		}

		public void SetMaterial(Material material, int index)
		{
			if (index >= m_Materials.Count)
				materialCount = index + 1;
			m_Materials[index] = material;
		}

		public void SetMaterial(Material material, Texture texture)
		{
			materialCount = Mathf.Max(1, materialCount);
			m_Materials[0] = material;
			m_Texture = texture;
		}

		public Material GetMaterial()
		{
			return GetMaterial(0);
		}

		public Material GetMaterial(int index)
		{
			return index >= 0 && index < m_Materials.Count ? m_Materials[index] : null;
		}

		public void SetPopMaterial(Material material, int index)
		{
			m_PopMaterial = material;
		}

		public Material GetPopMaterial(int index)
		{
			return m_PopMaterial;
		}

		public void SetTexture(Texture texture)
		{
			m_Texture = texture;
		}

		public void SetAlphaTexture(Texture texture)
		{
		}

		public void EnableRectClipping(Rect rect)
		{
			m_ClipRect = rect;
			m_HasClipping = true;
		}

		public void DisableRectClipping()
		{
			m_HasClipping = false;
		}

		public void Clear()
		{
			m_Vertices.Clear();
			m_Indices.Clear();
			m_Texture = null;
			m_Materials.Clear();
		}

		internal void SetVertices(VertexHelper vh)
		{
			m_Vertices.Clear();
			m_Indices.Clear();
			vh.GetUIVertices(m_Vertices, m_Indices);
		}
	}
}
