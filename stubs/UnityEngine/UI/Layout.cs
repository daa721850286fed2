// Stand-in of the Unity engine: UnityEngine.UI layout components (settings kept), ScrollRect, CanvasScaler and GraphicRaycaster.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	[Serializable]
	public class RectOffset
	{
		[SerializeField]
		int m_Left;

		[SerializeField]
		int m_Right;

		[SerializeField]
		int m_Top;

		[SerializeField]
		int m_Bottom;

		public RectOffset()
		{
		}

		public RectOffset(int left, int right, int top, int bottom)
		{
			m_Left = left;
			m_Right = right;
			m_Top = top;
			m_Bottom = bottom;
		}

		public int left { get { return m_Left; } set { m_Left = value; } }

		public int right { get { return m_Right; } set { m_Right = value; } }

		public int top { get { return m_Top; } set { m_Top = value; } }

		public int bottom { get { return m_Bottom; } set { m_Bottom = value; } }

		public int horizontal
		{
			get { return m_Left + m_Right; }
		}

		public int vertical
		{
			get { return m_Top + m_Bottom; }
		}

		public Rect Add(Rect rect)
		{
			return new Rect(rect.x - m_Left, rect.y - m_Top, rect.width + horizontal, rect.height + vertical);
		}

		public Rect Remove(Rect rect)
		{
			return new Rect(rect.x + m_Left, rect.y + m_Top, rect.width - horizontal, rect.height - vertical);
		}

		public override string ToString()
		{
			return string.Format("RectOffset (l:{0} r:{1} t:{2} b:{3})", m_Left, m_Right, m_Top, m_Bottom);
		}
	}
}

namespace UnityEngine.UI
{
	public interface ILayoutElement
	{
		void CalculateLayoutInputHorizontal();

		void CalculateLayoutInputVertical();

		float minWidth { get; }

		float preferredWidth { get; }

		float flexibleWidth { get; }

		float minHeight { get; }

		float preferredHeight { get; }

		float flexibleHeight { get; }

		int layoutPriority { get; }
	}

	public interface ILayoutController
	{
		void SetLayoutHorizontal();

		void SetLayoutVertical();
	}

	public interface ILayoutGroup : ILayoutController
	{
	}

	public interface ILayoutSelfController : ILayoutController
	{
	}

	public interface ILayoutIgnorer
	{
		bool ignoreLayout { get; }
	}

	public class LayoutRebuilder
	{
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
		{
		}

		public static void MarkLayoutForRebuild(RectTransform rect)
		{
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class LayoutElement : UIBehaviour, ILayoutElement, ILayoutIgnorer
	{
		[SerializeField]
		bool m_IgnoreLayout;

		[SerializeField]
		float m_MinWidth = -1f;

		[SerializeField]
		float m_MinHeight = -1f;

		[SerializeField]
		float m_PreferredWidth = -1f;

		[SerializeField]
		float m_PreferredHeight = -1f;

		[SerializeField]
		float m_FlexibleWidth = -1f;

		[SerializeField]
		float m_FlexibleHeight = -1f;

		[SerializeField]
		int m_LayoutPriority = 1;

		public virtual bool ignoreLayout { get { return m_IgnoreLayout; } set { m_IgnoreLayout = value; } }

		public virtual void CalculateLayoutInputHorizontal()
		{
		}

		public virtual void CalculateLayoutInputVertical()
		{
		}

		public virtual float minWidth { get { return m_MinWidth; } set { m_MinWidth = value; } }

		public virtual float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }

		public virtual float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; } }

		public virtual float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }

		public virtual float flexibleWidth { get { return m_FlexibleWidth; } set { m_FlexibleWidth = value; } }

		public virtual float flexibleHeight { get { return m_FlexibleHeight; } set { m_FlexibleHeight = value; } }

		public virtual int layoutPriority { get { return m_LayoutPriority; } set { m_LayoutPriority = value; } }
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutGroup
	{
		[SerializeField]
		protected RectOffset m_Padding = new RectOffset();

		[SerializeField]
		protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

		public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }

		public TextAnchor childAlignment { get { return m_ChildAlignment; } set { m_ChildAlignment = value; } }

		protected RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		protected List<RectTransform> rectChildren
		{
			get
			{
				List<RectTransform> result = new List<RectTransform>();
				for (int i = 0; i < transform.childCount; i++)
				{
					RectTransform rt = transform.GetChild(i) as RectTransform;
					if (rt != null && rt.gameObject.activeInHierarchy)
						result.Add(rt);
				}
				return result;
			}
		}

		public virtual void CalculateLayoutInputHorizontal()
		{
		}

		public virtual void CalculateLayoutInputVertical()
		{
		}

		public virtual float minWidth { get { return 0f; } }

		public virtual float preferredWidth { get { return 0f; } }

		public virtual float flexibleWidth { get { return -1f; } }

		public virtual float minHeight { get { return 0f; } }

		public virtual float preferredHeight { get { return 0f; } }

		public virtual float flexibleHeight { get { return -1f; } }

		public virtual int layoutPriority { get { return 0; } }

		public virtual void SetLayoutHorizontal()
		{
		}

		public virtual void SetLayoutVertical()
		{
		}
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		[SerializeField]
		protected float m_Spacing;

		[SerializeField]
		protected bool m_ChildForceExpandWidth = true;

		[SerializeField]
		protected bool m_ChildForceExpandHeight = true;

		[SerializeField]
		protected bool m_ChildControlWidth = true;

		[SerializeField]
		protected bool m_ChildControlHeight = true;

		[SerializeField]
		protected bool m_ChildScaleWidth;

		[SerializeField]
		protected bool m_ChildScaleHeight;

		[SerializeField]
		protected bool m_ReverseArrangement;

		public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }

		public bool childForceExpandWidth { get { return m_ChildForceExpandWidth; } set { m_ChildForceExpandWidth = value; } }

		public bool childForceExpandHeight { get { return m_ChildForceExpandHeight; } set { m_ChildForceExpandHeight = value; } }

		public bool childControlWidth { get { return m_ChildControlWidth; } set { m_ChildControlWidth = value; } }

		public bool childControlHeight { get { return m_ChildControlHeight; } set { m_ChildControlHeight = value; } }

		public bool childScaleWidth { get { return m_ChildScaleWidth; } set { m_ChildScaleWidth = value; } }

		public bool childScaleHeight { get { return m_ChildScaleHeight; } set { m_ChildScaleHeight = value; } }

		public bool reverseArrangement { get { return m_ReverseArrangement; } set { m_ReverseArrangement = value; } }
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public enum Corner { UpperLeft = 0, UpperRight = 1, LowerLeft = 2, LowerRight = 3 }

		public enum Axis { Horizontal = 0, Vertical = 1 }

		public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

		[SerializeField]
		protected Corner m_StartCorner = Corner.UpperLeft;

		[SerializeField]
		protected Axis m_StartAxis = Axis.Horizontal;

		[SerializeField]
		protected Vector2 m_CellSize = new Vector2(100f, 100f);

		[SerializeField]
		protected Vector2 m_Spacing = Vector2.zero;

		[SerializeField]
		protected Constraint m_Constraint = Constraint.Flexible;

		[SerializeField]
		protected int m_ConstraintCount = 2;

		public Corner startCorner { get { return m_StartCorner; } set { m_StartCorner = value; } }

		public Axis startAxis { get { return m_StartAxis; } set { m_StartAxis = value; } }

		public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }

		public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }

		public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; } }

		public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Mathf.Max(1, value); } }
	}

	[RequireComponent(typeof(RectTransform))]
	public class ContentSizeFitter : UIBehaviour, ILayoutSelfController
	{
		public enum FitMode { Unconstrained = 0, MinSize = 1, PreferredSize = 2 }

		[SerializeField]
		protected FitMode m_HorizontalFit = FitMode.Unconstrained;

		[SerializeField]
		protected FitMode m_VerticalFit = FitMode.Unconstrained;

		public FitMode horizontalFit { get { return m_HorizontalFit; } set { m_HorizontalFit = value; } }

		public FitMode verticalFit { get { return m_VerticalFit; } set { m_VerticalFit = value; } }

		public virtual void SetLayoutHorizontal()
		{
		}

		public virtual void SetLayoutVertical()
		{
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class AspectRatioFitter : UIBehaviour, ILayoutSelfController
	{
		public enum AspectMode { None = 0, WidthControlsHeight = 1, HeightControlsWidth = 2, FitInParent = 3, EnvelopeParent = 4 }

		[SerializeField]
		AspectMode m_AspectMode = AspectMode.None;

		[SerializeField]
		float m_AspectRatio = 1f;

		public AspectMode aspectMode { get { return m_AspectMode; } set { m_AspectMode = value; } }

		public float aspectRatio { get { return m_AspectRatio; } set { m_AspectRatio = value; } }

		public virtual void SetLayoutHorizontal()
		{
		}

		public virtual void SetLayoutVertical()
		{
		}
	}

	[RequireComponent(typeof(Canvas))]
	[DisallowMultipleComponent]
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2 }

		public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }

		public enum Unit { Centimeters = 0, Millimeters = 1, Inches = 2, Points = 3, Picas = 4 }

		[SerializeField]
		ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;

		[SerializeField]
		float m_ReferencePixelsPerUnit = 100f;

		[SerializeField]
		float m_ScaleFactor = 1f;

		[SerializeField]
		Vector2 m_ReferenceResolution = new Vector2(800f, 600f);

		[SerializeField]
		ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;

		[SerializeField]
		float m_MatchWidthOrHeight;

		[SerializeField]
		Unit m_PhysicalUnit = Unit.Points;

		[SerializeField]
		float m_FallbackScreenDPI = 96f;

		[SerializeField]
		float m_DefaultSpriteDPI = 96f;

		[SerializeField]
		float m_DynamicPixelsPerUnit = 1f;

		public ScaleMode uiScaleMode { get { return m_UiScaleMode; } set { m_UiScaleMode = value; } }

		public float referencePixelsPerUnit { get { return m_ReferencePixelsPerUnit; } set { m_ReferencePixelsPerUnit = value; } }

		public float scaleFactor
		{
			get { return m_ScaleFactor; }
			set
			{
				m_ScaleFactor = Mathf.Max(0.01f, value);
				Canvas c = GetComponent<Canvas>();
				if (c != null && m_UiScaleMode == ScaleMode.ConstantPixelSize)
					c.scaleFactor = m_ScaleFactor;
			}
		}

		public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }

		public ScreenMatchMode screenMatchMode { get { return m_ScreenMatchMode; } set { m_ScreenMatchMode = value; } }

		public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }

		public Unit physicalUnit { get { return m_PhysicalUnit; } set { m_PhysicalUnit = value; } }

		public float fallbackScreenDPI { get { return m_FallbackScreenDPI; } set { m_FallbackScreenDPI = value; } }

		public float defaultSpriteDPI { get { return m_DefaultSpriteDPI; } set { m_DefaultSpriteDPI = value; } }

		public float dynamicPixelsPerUnit { get { return m_DynamicPixelsPerUnit; } set { m_DynamicPixelsPerUnit = value; } }
	}

	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : BaseRaycaster
	{
		public enum BlockingObjects { None = 0, TwoD = 1, ThreeD = 2, All = 3 }

		[SerializeField]
		bool m_IgnoreReversedGraphics = true;

		[SerializeField]
		BlockingObjects m_BlockingObjects = BlockingObjects.None;

		public bool ignoreReversedGraphics { get { return m_IgnoreReversedGraphics; } set { m_IgnoreReversedGraphics = value; } }

		public BlockingObjects blockingObjects { get { return m_BlockingObjects; } set { m_BlockingObjects = value; } }

		Canvas canvas
		{
			get { return GetComponent<Canvas>(); }
		}

		public override int sortOrderPriority
		{
			get
			{
				Canvas c = canvas;
				return c != null && c.renderMode == RenderMode.ScreenSpaceOverlay ? c.sortingOrder : base.sortOrderPriority;
			}
		}

		public override int renderOrderPriority
		{
			get
			{
				Canvas c = canvas;
				return c != null && c.renderMode == RenderMode.ScreenSpaceOverlay ? c.rootCanvas.renderOrder : base.renderOrderPriority;
			}
		}

		public override Camera eventCamera
		{
			get
			{
				Canvas c = canvas;
				if (c == null || c.renderMode == RenderMode.ScreenSpaceOverlay || (c.renderMode == RenderMode.ScreenSpaceCamera && c.worldCamera == null))
					return null;
				return c.worldCamera;
			}
		}

		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			Canvas c = canvas;
			if (c == null)
				return;
			Camera cam = eventCamera;
			Graphic[] graphics = GetComponentsInChildren<Graphic>();
			List<RaycastResult> hits = new List<RaycastResult>();
			for (int i = 0; i < graphics.Length; i++)
			{
				Graphic g = graphics[i];
				if (!g.raycastTarget || g.canvasRenderer.cull || g.canvas != c && g.canvas != null && g.canvas.GetComponent<GraphicRaycaster>() != null)
					continue;
				if (!CanvasGroup.BlocksRaycasts(g.gameObject))
					continue;
				if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position, cam))
					continue;
				if (!g.Raycast(eventData.position, cam))
					continue;
				if (m_IgnoreReversedGraphics)
				{
					Vector3 forward = cam == null ? Vector3.forward : cam.transform.rotation * Vector3.forward;
					if (Vector3.Dot(forward, g.transform.rotation * Vector3.forward) <= 0f)
						continue;
				}
				hits.Add(new RaycastResult
				{
					gameObject = g.gameObject,
					module = this,
					distance = 0f,
					screenPosition = eventData.position,
					displayIndex = 0,
					index = resultAppendList.Count + hits.Count,
					depth = i,
					sortingLayer = c.sortingLayerID,
					sortingOrder = c.sortingOrder,
					worldPosition = g.transform.position,
					worldNormal = -(g.transform.rotation * Vector3.forward)
				});
			}
			hits.Sort((a, b) => b.depth.CompareTo(a.depth));
			resultAppendList.AddRange(hits);
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler, ICanvasElement, ILayoutElement, ILayoutGroup
	{
		public enum MovementType { Unrestricted = 0, Elastic = 1, Clamped = 2 }

		public enum ScrollbarVisibility { Permanent = 0, AutoHide = 1, AutoHideAndExpandViewport = 2 }

		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		[SerializeField]
		RectTransform m_Content;

		[SerializeField]
		bool m_Horizontal = true;

		[SerializeField]
		bool m_Vertical = true;

		[SerializeField]
		MovementType m_MovementType = MovementType.Elastic;

		[SerializeField]
		float m_Elasticity = 0.1f;

		[SerializeField]
		bool m_Inertia = true;

		[SerializeField]
		float m_DecelerationRate = 0.135f;

		[SerializeField]
		float m_ScrollSensitivity = 1f;

		[SerializeField]
		RectTransform m_Viewport;

		[SerializeField]
		Scrollbar m_HorizontalScrollbar;

		[SerializeField]
		Scrollbar m_VerticalScrollbar;

		[SerializeField]
		ScrollbarVisibility m_HorizontalScrollbarVisibility;

		[SerializeField]
		ScrollbarVisibility m_VerticalScrollbarVisibility;

		[SerializeField]
		float m_HorizontalScrollbarSpacing;

		[SerializeField]
		float m_VerticalScrollbarSpacing;

		[SerializeField]
		ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		[NonSerialized]
		Vector2 m_Velocity;

		protected ScrollRect()
		{
		}

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }

		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }

		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }

		public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }

		public float elasticity { get { return m_Elasticity; } set { m_Elasticity = value; } }

		public bool inertia { get { return m_Inertia; } set { m_Inertia = value; } }

		public float decelerationRate { get { return m_DecelerationRate; } set { m_DecelerationRate = value; } }

		public float scrollSensitivity { get { return m_ScrollSensitivity; } set { m_ScrollSensitivity = value; } }

		public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }

		public Scrollbar horizontalScrollbar { get { return m_HorizontalScrollbar; } set { m_HorizontalScrollbar = value; } }

		public Scrollbar verticalScrollbar { get { return m_VerticalScrollbar; } set { m_VerticalScrollbar = value; } }

		public ScrollbarVisibility horizontalScrollbarVisibility { get { return m_HorizontalScrollbarVisibility; } set { m_HorizontalScrollbarVisibility = value; } }

		public ScrollbarVisibility verticalScrollbarVisibility { get { return m_VerticalScrollbarVisibility; } set { m_VerticalScrollbarVisibility = value; } }

		public float horizontalScrollbarSpacing { get { return m_HorizontalScrollbarSpacing; } set { m_HorizontalScrollbarSpacing = value; } }

		public float verticalScrollbarSpacing { get { return m_VerticalScrollbarSpacing; } set { m_VerticalScrollbarSpacing = value; } }

		public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

		protected RectTransform viewRect
		{
			get { return m_Viewport != null ? m_Viewport : transform as RectTransform; }
		}

		public void StopMovement()
		{
			m_Velocity = Vector2.zero;
		}

		Bounds ViewBounds()
		{
			Rect r = viewRect.rect;
			return new Bounds(r.center, r.size);
		}

		Bounds ContentBounds()
		{
			if (m_Content == null)
				return new Bounds();
			Vector3[] corners = new Vector3[4];
			m_Content.GetWorldCorners(corners);
			Matrix4x4 toView = viewRect.worldToLocalMatrix;
			Vector3 min = toView.MultiplyPoint3x4(corners[0]);
			Vector3 max = min;
			for (int i = 1; i < 4; i++)
			{
				Vector3 p = toView.MultiplyPoint3x4(corners[i]);
				min = Vector3.Min(min, p);
				max = Vector3.Max(max, p);
			}
			Bounds b = new Bounds(min, Vector3.zero);
			b.Encapsulate(max);
			return b;
		}

		public Vector2 normalizedPosition
		{
			get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
			set
			{
				SetNormalizedPosition(value.x, 0);
				SetNormalizedPosition(value.y, 1);
			}
		}

		public float horizontalNormalizedPosition
		{
			get { return GetNormalizedPosition(0); }
			set { SetNormalizedPosition(value, 0); }
		}

		public float verticalNormalizedPosition
		{
			get { return GetNormalizedPosition(1); }
			set { SetNormalizedPosition(value, 1); }
		}

		float GetNormalizedPosition(int axis)
		{
			Bounds content = ContentBounds();
			Bounds view = ViewBounds();
			float hidden = content.size[axis] - view.size[axis];
			if (hidden <= 0f || Mathf.Approximately(hidden, 0f))
				return view.min[axis] > content.min[axis] ? 1f : 0f;
			return (view.min[axis] - content.min[axis]) / hidden;
		}

		protected virtual void SetNormalizedPosition(float value, int axis)
		{
			if (m_Content == null)
				return;
			Bounds content = ContentBounds();
			Bounds view = ViewBounds();
			float hidden = content.size[axis] - view.size[axis];
			float contentBoundsMinPosition = view.min[axis] - value * hidden;
			float offset = contentBoundsMinPosition - content.min[axis];
			Vector3 localPosition = m_Content.localPosition;
			Vector3 viewScale = viewRect.lossyScale;
			Vector3 contentParentScale = m_Content.parent == null ? Vector3.one : m_Content.parent.lossyScale;
			float scale = contentParentScale[axis] == 0f ? 1f : viewScale[axis] / contentParentScale[axis];
			float newLocalPosition = localPosition[axis] + offset * scale;
			if (Mathf.Abs(localPosition[axis] - newLocalPosition) > 0.01f)
			{
				localPosition[axis] = newLocalPosition;
				m_Content.localPosition = localPosition;
				m_Velocity[axis] = 0f;
				UpdateScrollbars();
				m_OnValueChanged.Invoke(normalizedPosition);
			}
		}

		void UpdateScrollbars()
		{
			if (m_HorizontalScrollbar != null)
				m_HorizontalScrollbar.SetValueWithoutNotify(horizontalNormalizedPosition);
			if (m_VerticalScrollbar != null)
				m_VerticalScrollbar.SetValueWithoutNotify(verticalNormalizedPosition);
		}

		public virtual void Rebuild(CanvasUpdate executing)
		{
		}

		public virtual void LayoutComplete()
		{
		}

		public virtual void GraphicUpdateComplete()
		{
		}

		public virtual void OnInitializePotentialDrag(PointerEventData eventData)
		{
			m_Velocity = Vector2.zero;
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (m_Content == null || eventData.button != PointerEventData.InputButton.Left || !IsActive())
				return;
			Vector2 delta = eventData.delta;
			if (!m_Horizontal)
				delta.x = 0f;
			if (!m_Vertical)
				delta.y = 0f;
			m_Content.anchoredPosition += delta;
			UpdateScrollbars();
			m_OnValueChanged.Invoke(normalizedPosition);
		}

		public virtual void OnScroll(PointerEventData data)
		{
			if (m_Content == null || !IsActive())
				return;
			Vector2 delta = data.scrollDelta;
			delta.y *= -1f;
			if (m_Vertical && !m_Horizontal)
			{
				if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
					delta.y = delta.x;
				delta.x = 0f;
			}
			if (m_Horizontal && !m_Vertical)
			{
				if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x))
					delta.x = delta.y;
				delta.y = 0f;
			}
			m_Content.anchoredPosition += delta * m_ScrollSensitivity;
			UpdateScrollbars();
			m_OnValueChanged.Invoke(normalizedPosition);
		}

		public virtual void CalculateLayoutInputHorizontal()
		{
		}

		public virtual void CalculateLayoutInputVertical()
		{
		}

		public virtual float minWidth { get { return -1f; } }

		public virtual float preferredWidth { get { return -1f; } }

		public virtual float flexibleWidth { get { return -1f; } }

		public virtual float minHeight { get { return -1f; } }

		public virtual float preferredHeight { get { return -1f; } }

		public virtual float flexibleHeight { get { return -1f; } }

		public virtual int layoutPriority { get { return -1; } }

		public virtual void SetLayoutHorizontal()
		{
		}

		public virtual void SetLayoutVertical()
		{
		}
	}
}
