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
	}

	public interface ILayoutController
	{
	}

	public interface ILayoutGroup : ILayoutController
	{
	}

	public class LayoutRebuilder
	{
		public static void MarkLayoutForRebuild(RectTransform rect)
		{
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutGroup
	{
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public enum Axis { Horizontal = 0, Vertical = 1 }

		[SerializeField]
		protected Vector2 m_CellSize = new Vector2(100f, 100f);

		[SerializeField]
		protected Vector2 m_Spacing = Vector2.zero;

		[SerializeField]
		protected int m_ConstraintCount = 2;

		public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }

		public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }

		public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Mathf.Max(1, value); } }
	}

	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler, ICanvasElement, ILayoutElement, ILayoutGroup
	{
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
		bool m_Inertia = true;

		[SerializeField]
		float m_ScrollSensitivity = 1f;

		[SerializeField]
		RectTransform m_Viewport;

		[SerializeField]
		Scrollbar m_HorizontalScrollbar;

		[SerializeField]
		Scrollbar m_VerticalScrollbar;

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

		public bool inertia { get { return m_Inertia; } set { m_Inertia = value; } }

		public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }

		public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

		protected RectTransform viewRect
		{
			get { return m_Viewport != null ? m_Viewport : transform as RectTransform; }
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
	}
}
