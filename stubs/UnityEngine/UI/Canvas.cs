// Stand-in of the Unity engine: Canvas, CanvasGroup and CanvasRenderer, the holders of UI drawing state.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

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

		public bool pixelPerfect { get; set; }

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
	}

	public sealed class CanvasRenderer : Component
	{
		Color m_Color = Color.white;
		readonly List<Material> m_Materials = new List<Material>();
		Texture m_Texture;

		[System.NonSerialized]
		internal readonly List<UIVertex> m_Vertices = new List<UIVertex>();

		[System.NonSerialized]
		internal readonly List<int> m_Indices = new List<int>();

		public bool cull { get; set; }

		public int absoluteDepth { get; internal set; }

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

		public void SetColor(Color color)
		{
			m_Color = color;
		}

		public Color GetColor()
		{
			return m_Color;
		}

		public void SetMaterial(Material material, int index)
		{
			if (index >= m_Materials.Count)
				materialCount = index + 1;
			m_Materials[index] = material;
		}

		public void SetTexture(Texture texture)
		{
			m_Texture = texture;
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
