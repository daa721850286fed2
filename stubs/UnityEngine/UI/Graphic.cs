// Stand-in of the Unity engine: UnityEngine.UI Graphic and MaskableGraphic, the drawn UI elements and their rebuild step.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

	public interface ICanvasElement
	{
		void Rebuild(CanvasUpdate executing);

		Transform transform { get; }

		void LayoutComplete();

		void GraphicUpdateComplete();

		bool IsDestroyed();
	}

	public interface IMeshModifier
	{
		void ModifyMesh(VertexHelper verts);
	}

	public interface IMaterialModifier
	{
		Material GetModifiedMaterial(Material baseMaterial);
	}

	public interface IClippable
	{
		GameObject gameObject { get; }
	}

	public interface IMaskable
	{
	}

	public class CanvasUpdateRegistry
	{
		static readonly CanvasUpdateRegistry s_Instance = new CanvasUpdateRegistry();
		readonly List<ICanvasElement> m_LayoutRebuildQueue = new List<ICanvasElement>();
		readonly List<ICanvasElement> m_GraphicRebuildQueue = new List<ICanvasElement>();
		bool m_PerformingLayoutUpdate;
		bool m_PerformingGraphicUpdate;

		public static CanvasUpdateRegistry instance
		{
			get { return s_Instance; }
		}

		public static void RegisterCanvasElementForGraphicRebuild(ICanvasElement element)
		{
			TryRegisterCanvasElementForGraphicRebuild(element);
		}

		public static bool TryRegisterCanvasElementForGraphicRebuild(ICanvasElement element)
		{
			if (element == null || s_Instance.m_PerformingGraphicUpdate || s_Instance.m_GraphicRebuildQueue.Contains(element))
				return false;
			s_Instance.m_GraphicRebuildQueue.Add(element);
			return true;
		}

		public static void UnRegisterCanvasElementForRebuild(ICanvasElement element)
		{
			s_Instance.m_LayoutRebuildQueue.Remove(element);
			s_Instance.m_GraphicRebuildQueue.Remove(element);
		}

		static bool IsValid(ICanvasElement element)
		{
			Object o = element as Object;
			return o != null ? o != null && !element.IsDestroyed() : element != null;
		}

		internal static void PerformUpdate()
		{
			ICanvasElement[] layout = s_Instance.m_LayoutRebuildQueue.ToArray();
			s_Instance.m_LayoutRebuildQueue.Clear();
			s_Instance.m_PerformingLayoutUpdate = true;
			try
			{
				for (int u = (int)CanvasUpdate.Prelayout; u <= (int)CanvasUpdate.PostLayout; u++)
				{
					foreach (ICanvasElement e in layout)
						Run(e, (CanvasUpdate)u);
				}
				foreach (ICanvasElement e in layout)
				{
					if (IsValid(e))
						e.LayoutComplete();
				}
			}
			finally
			{
				s_Instance.m_PerformingLayoutUpdate = false;
			}
			ICanvasElement[] graphics = s_Instance.m_GraphicRebuildQueue.ToArray();
			s_Instance.m_GraphicRebuildQueue.Clear();
			s_Instance.m_PerformingGraphicUpdate = true;
			try
			{
				for (int u = (int)CanvasUpdate.PreRender; u < (int)CanvasUpdate.MaxUpdateValue; u++)
				{
					foreach (ICanvasElement e in graphics)
						Run(e, (CanvasUpdate)u);
				}
				foreach (ICanvasElement e in graphics)
				{
					if (IsValid(e))
						e.GraphicUpdateComplete();
				}
			}
			finally
			{
				s_Instance.m_PerformingGraphicUpdate = false;
			}
		}

		static void Run(ICanvasElement e, CanvasUpdate update)
		{
			if (!IsValid(e))
				return;
			try
			{
				e.Rebuild(update);
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
			}
		}

		internal static void Reset()
		{
			s_Instance.m_LayoutRebuildQueue.Clear();
			s_Instance.m_GraphicRebuildQueue.Clear();
			s_Instance.m_PerformingLayoutUpdate = false;
			s_Instance.m_PerformingGraphicUpdate = false;
		}
	}

	internal static class ColorTweens
	{
		class Tween
		{
			public Graphic target;
			public Color start;
			public Color end;
			public float duration;
			public float elapsed;
			public bool ignoreTimeScale;
			public bool useRGB;
			public bool useAlpha;
		}

		static readonly List<Tween> s_Tweens = new List<Tween>();

		internal static void Start(Graphic target, Color end, float duration, bool ignoreTimeScale, bool useRGB, bool useAlpha)
		{
			s_Tweens.RemoveAll(t => t.target == target);
			CanvasRenderer renderer = target.canvasRenderer;
			if (duration <= 0f || !target.isActiveAndEnabled)
			{
				Apply(renderer, renderer.GetColor(), end, 1f, useRGB, useAlpha);
				return;
			}
			s_Tweens.Add(new Tween { target = target, start = renderer.GetColor(), end = end, duration = duration, ignoreTimeScale = ignoreTimeScale, useRGB = useRGB, useAlpha = useAlpha });
		}

		static void Apply(CanvasRenderer renderer, Color start, Color end, float t, bool useRGB, bool useAlpha)
		{
			Color c = Color.Lerp(start, end, t);
			Color current = renderer.GetColor();
			if (!useRGB)
			{
				c.r = current.r;
				c.g = current.g;
				c.b = current.b;
			}
			if (!useAlpha)
				c.a = current.a;
			renderer.SetColor(c);
		}

		internal static void Step()
		{
			foreach (Tween t in s_Tweens.ToArray())
			{
				if (t.target == null || !t.target.isActiveAndEnabled)
				{
					s_Tweens.Remove(t);
					continue;
				}
				t.elapsed += t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
				float p = Mathf.Clamp01(t.elapsed / t.duration);
				Apply(t.target.canvasRenderer, t.start, t.end, p, t.useRGB, t.useAlpha);
				if (p >= 1f)
					s_Tweens.Remove(t);
			}
		}

		internal static void Reset()
		{
			s_Tweens.Clear();
		}
	}

	[DisallowMultipleComponent]
	[RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour, ICanvasElement
	{
		protected static Material s_DefaultUI = null;
		protected static Texture2D s_WhiteTexture = null;

		[SerializeField]
		protected Material m_Material;

		[SerializeField]
		Color m_Color = Color.white;

		[NonSerialized]
		RectTransform m_RectTransform;

		[NonSerialized]
		CanvasRenderer m_CanvasRenderer;

		[NonSerialized]
		bool m_VertsDirty;

		[NonSerialized]
		bool m_MaterialDirty;

		[NonSerialized]
		protected UnityAction m_OnDirtyLayoutCallback;

		[NonSerialized]
		protected UnityAction m_OnDirtyVertsCallback;

		[NonSerialized]
		protected UnityAction m_OnDirtyMaterialCallback;

		[NonSerialized]
		static readonly VertexHelper s_VertexHelper = new VertexHelper();

		protected Graphic()
		{
		}

		public static Material defaultGraphicMaterial
		{
			get { return s_DefaultUI; }
		}

		public virtual Color color
		{
			get { return m_Color; }
			set
			{
				if (m_Color == value)
					return;
				m_Color = value;
				SetVerticesDirty();
			}
		}

		protected bool useLegacyMeshGeneration { get; set; }

		public int depth
		{
			get { return canvasRenderer.absoluteDepth; }
		}

		public RectTransform rectTransform
		{
			get
			{
				if (ReferenceEquals(m_RectTransform, null) || m_RectTransform.m_Destroyed)
					m_RectTransform = transform as RectTransform;
				return m_RectTransform;
			}
		}

		public Canvas canvas
		{
			get { return gameObject == null ? null : gameObject.GetComponentInParent<Canvas>(true); }
		}

		public CanvasRenderer canvasRenderer
		{
			get
			{
				if (ReferenceEquals(m_CanvasRenderer, null) || m_CanvasRenderer.m_Destroyed)
				{
					m_CanvasRenderer = GetComponent<CanvasRenderer>();
					if (m_CanvasRenderer == null)
						m_CanvasRenderer = gameObject.AddComponent<CanvasRenderer>();
				}
				return m_CanvasRenderer;
			}
		}

		public virtual Material defaultMaterial
		{
			get { return defaultGraphicMaterial; }
		}

		public virtual Material material
		{
			get { return m_Material != null ? m_Material : defaultMaterial; }
			set
			{
				if (m_Material == value)
					return;
				m_Material = value;
				SetMaterialDirty();
			}
		}

		public virtual Material materialForRendering
		{
			get
			{
				Material current = material;
				foreach (Component c in GetComponents<Component>())
				{
					IMaterialModifier modifier = c as IMaterialModifier;
					Behaviour b = c as Behaviour;
					if (modifier != null && (b == null || b.isActiveAndEnabled))
						current = modifier.GetModifiedMaterial(current);
				}
				return current;
			}
		}

		public virtual Texture mainTexture
		{
			get { return s_WhiteTexture; }
		}

		public virtual void SetAllDirty()
		{
			SetLayoutDirty();
			SetVerticesDirty();
			SetMaterialDirty();
		}

		public virtual void SetLayoutDirty()
		{
			if (!IsActive())
				return;
			LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
			if (m_OnDirtyLayoutCallback != null)
				m_OnDirtyLayoutCallback();
		}

		public virtual void SetVerticesDirty()
		{
			if (!IsActive())
				return;
			m_VertsDirty = true;
			CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
			if (m_OnDirtyVertsCallback != null)
				m_OnDirtyVertsCallback();
		}

		public virtual void SetMaterialDirty()
		{
			if (!IsActive())
				return;
			m_MaterialDirty = true;
			CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
			if (m_OnDirtyMaterialCallback != null)
				m_OnDirtyMaterialCallback();
		}

		protected override void OnRectTransformDimensionsChange()
		{
			if (gameObject.activeInHierarchy)
			{
				SetVerticesDirty();
				SetLayoutDirty();
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			SetAllDirty();
		}

		protected override void OnDisable()
		{
			CanvasUpdateRegistry.UnRegisterCanvasElementForRebuild(this);
			if (!ReferenceEquals(m_CanvasRenderer, null) && !m_CanvasRenderer.m_Destroyed)
				m_CanvasRenderer.Clear();
			LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
			base.OnDisable();
		}

		protected override void OnDestroy()
		{
			CanvasUpdateRegistry.UnRegisterCanvasElementForRebuild(this);
			base.OnDestroy();
		}

		public virtual void Rebuild(CanvasUpdate update)
		{
			if (canvasRenderer.cull)
				return;
			if (update != CanvasUpdate.PreRender)
				return;
			if (m_VertsDirty)
			{
				UpdateGeometry();
				m_VertsDirty = false;
			}
			if (m_MaterialDirty)
			{
				UpdateMaterial();
				m_MaterialDirty = false;
			}
		}

		public virtual void LayoutComplete()
		{
		}

		public virtual void GraphicUpdateComplete()
		{
		}

		protected virtual void UpdateMaterial()
		{
			if (!IsActive())
				return;
			canvasRenderer.materialCount = 1;
			canvasRenderer.SetMaterial(materialForRendering, 0);
			canvasRenderer.SetTexture(mainTexture);
		}

		protected virtual void UpdateGeometry()
		{
			DoMeshGeneration();
		}

		void DoMeshGeneration()
		{
			Rect r = rectTransform.rect;
			if (r.width >= 0f && r.height >= 0f)
				OnPopulateMesh(s_VertexHelper);
			else
				s_VertexHelper.Clear();
			foreach (Component c in GetComponents<Component>())
			{
				IMeshModifier modifier = c as IMeshModifier;
				Behaviour b = c as Behaviour;
				if (modifier != null && (b == null || b.isActiveAndEnabled))
					modifier.ModifyMesh(s_VertexHelper);
			}
			canvasRenderer.SetVertices(s_VertexHelper);
		}

		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			Rect r = GetPixelAdjustedRect();
			Color32 c = color;
			vh.Clear();
			vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector4(0f, 0f));
			vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector4(0f, 1f));
			vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector4(1f, 1f));
			vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector4(1f, 0f));
			vh.AddTriangle(0, 1, 2);
			vh.AddTriangle(2, 3, 0);
		}

		public virtual bool Raycast(Vector2 sp, Camera eventCamera)
		{
			if (!isActiveAndEnabled)
				return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				foreach (Component c in t.gameObject.m_Components.ToArray())
				{
					if (c.m_Destroyed)
						continue;
					Behaviour b = c as Behaviour;
					if (b != null && !b.enabled)
						continue;
					ICanvasRaycastFilter filter = c as ICanvasRaycastFilter;
					if (filter != null && !filter.IsRaycastLocationValid(sp, eventCamera))
						return false;
					CanvasGroup group = c as CanvasGroup;
					if (group != null && group.ignoreParentGroups)
						return true;
				}
			}
			return true;
		}

		public Vector2 PixelAdjustPoint(Vector2 point)
		{
			Canvas c = canvas;
			if (c == null || c.renderMode == RenderMode.WorldSpace || c.scaleFactor == 0f || !c.pixelPerfect)
				return point;
			return RectTransformUtility.PixelAdjustPoint(point, transform, c);
		}

		public Rect GetPixelAdjustedRect()
		{
			Canvas c = canvas;
			if (c == null || c.renderMode == RenderMode.WorldSpace || c.scaleFactor == 0f || !c.pixelPerfect)
				return rectTransform.rect;
			return RectTransformUtility.PixelAdjustRect(rectTransform, c);
		}

		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
		}

		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
		{
			if (!useRGB && !useAlpha)
				return;
			if (canvasRenderer.GetColor() == targetColor)
				return;
			ColorTweens.Start(this, targetColor, duration, ignoreTimeScale, useRGB, useAlpha);
		}

		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			ColorTweens.Start(this, Color.white * alpha, duration, ignoreTimeScale, false, true);
		}

		internal static void RebuildDirty()
		{
			CanvasUpdateRegistry.PerformUpdate();
		}
	}

	public abstract class MaskableGraphic : Graphic, IClippable, IMaskable, IMaterialModifier
	{
		[NonSerialized]
		protected bool m_ShouldRecalculateStencil = true;

		public virtual Material GetModifiedMaterial(Material baseMaterial)
		{
			return baseMaterial;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			m_ShouldRecalculateStencil = true;
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			m_ShouldRecalculateStencil = true;
		}
	}
}
