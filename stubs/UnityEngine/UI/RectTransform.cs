// Stand-in of the Unity engine: RectTransform, a Transform laid out as a rectangle inside its parent's rectangle.
using System;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public enum Axis { Horizontal = 0, Vertical = 1 }

		Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		Vector2 m_AnchoredPosition = Vector2.zero;
		Vector2 m_SizeDelta = new Vector2(100f, 100f);
		Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		Vector3 m_LastLocalPosition;
		Transform m_LastParent;
		bool m_Synced;

		protected internal RectTransform()
		{
		}

		Rect parentRect
		{
			get
			{
				RectTransform p = parent as RectTransform;
				return p == null ? new Rect(0f, 0f, 0f, 0f) : p.rect;
			}
		}

		Vector2 ReferencePoint(Rect parentRect)
		{
			Vector2 anchor;
			anchor.x = Mathf.LerpUnclamped(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x);
			anchor.y = Mathf.LerpUnclamped(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y);
			return new Vector2(parentRect.x + parentRect.width * anchor.x, parentRect.y + parentRect.height * anchor.y);
		}

		internal void Sync()
		{
			Vector3 local = localPosition;
			Transform p = parent;
			if (!m_Synced || local != m_LastLocalPosition)
			{
				Vector2 reference = ReferencePoint(parentRect);
				m_AnchoredPosition = new Vector2(local.x - reference.x, local.y - reference.y);
				m_Synced = true;
				m_LastLocalPosition = local;
				m_LastParent = p;
			}
			else if (!ReferenceEquals(p, m_LastParent))
			{
				m_LastParent = p;
				Apply();
			}
		}

		void Apply()
		{
			Vector2 reference = ReferencePoint(parentRect);
			Vector3 local = localPosition;
			local.x = reference.x + m_AnchoredPosition.x;
			local.y = reference.y + m_AnchoredPosition.y;
			localPosition = local;
			m_LastLocalPosition = local;
			m_LastParent = parent;
			m_Synced = true;
		}

		void SyncChildren()
		{
			foreach (Transform child in m_Children)
			{
				RectTransform rt = child as RectTransform;
				if (rt != null)
				{
					rt.Sync();
					rt.SyncChildren();
				}
			}
		}

		void ApplyChildren()
		{
			foreach (Transform child in m_Children)
			{
				RectTransform rt = child as RectTransform;
				if (rt != null)
				{
					rt.Apply();
					rt.ApplyChildren();
					rt.OnDimensionsChanged();
				}
			}
		}

		void ChangeLayout(Action change)
		{
			Sync();
			SyncChildren();
			Rect before = rect;
			change();
			Apply();
			if (rect != before)
			{
				ApplyChildren();
				OnDimensionsChanged();
			}
		}

		void OnDimensionsChanged()
		{
			if (gameObject == null || !gameObject.activeInHierarchy)
				return;
			foreach (Component c in gameObject.m_Components.ToArray())
			{
				if (c is MonoBehaviour && !c.m_Destroyed)
					Engine.InvokeMessage(c, "OnRectTransformDimensionsChange", null, false);
			}
		}

		public Rect rect
		{
			get
			{
				Rect pr = parentRect;
				Vector2 size = new Vector2(pr.width * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x, pr.height * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y);
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		public Vector2 anchorMin
		{
			get { return m_AnchorMin; }
			set { ChangeLayout(() => m_AnchorMin = value); }
		}

		public Vector2 anchorMax
		{
			get { return m_AnchorMax; }
			set { ChangeLayout(() => m_AnchorMax = value); }
		}

		public Vector2 pivot
		{
			get { return m_Pivot; }
			set
			{
				Sync();
				Vector2 size = rect.size;
				Vector2 delta = value - m_Pivot;
				ChangeLayout(() =>
				{
					m_Pivot = value;
					m_AnchoredPosition += new Vector2(delta.x * size.x, delta.y * size.y);
				});
			}
		}

		public Vector2 sizeDelta
		{
			get { return m_SizeDelta; }
			set { ChangeLayout(() => m_SizeDelta = value); }
		}

		public Vector2 anchoredPosition
		{
			get
			{
				Sync();
				return m_AnchoredPosition;
			}
			set { ChangeLayout(() => m_AnchoredPosition = value); }
		}

		public void GetLocalCorners(Vector3[] fourCornersArray)
		{
			if (fourCornersArray == null || fourCornersArray.Length < 4)
			{
				Debug.LogError("Calling GetLocalCorners with an array that is null or has less than 4 elements.");
				return;
			}
			Rect r = rect;
			fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
			fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
			fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
			fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
		}

		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			if (fourCornersArray == null || fourCornersArray.Length < 4)
			{
				Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
				return;
			}
			Sync();
			GetLocalCorners(fourCornersArray);
			Matrix4x4 m = localToWorldMatrix;
			for (int i = 0; i < 4; i++)
				fourCornersArray[i] = m.MultiplyPoint3x4(fourCornersArray[i]);
		}
	}
}
