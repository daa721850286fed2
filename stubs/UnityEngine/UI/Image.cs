// Stand-in of the Unity engine: UnityEngine.UI Image, RawImage, Mask, RectMask2D and the mesh effects.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Image : MaskableGraphic, ILayoutElement, ICanvasRaycastFilter
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }

		public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }

		[SerializeField]
		Sprite m_Sprite;

		[NonSerialized]
		Sprite m_OverrideSprite;

		[SerializeField]
		Type m_Type = Type.Simple;

		[SerializeField]
		bool m_PreserveAspect;

		[SerializeField]
		FillMethod m_FillMethod = FillMethod.Radial360;

		[SerializeField]
		float m_FillAmount = 1f;

		[SerializeField]
		int m_FillOrigin;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set
			{
				if (ReferenceEquals(m_Sprite, value))
					return;
				m_Sprite = value;
				SetAllDirty();
			}
		}

		public Sprite overrideSprite
		{
			get { return activeSprite; }
			set
			{
				if (ReferenceEquals(m_OverrideSprite, value))
					return;
				m_OverrideSprite = value;
				SetAllDirty();
			}
		}

		Sprite activeSprite
		{
			get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; }
		}

		public Type type
		{
			get { return m_Type; }
			set
			{
				if (m_Type == value)
					return;
				m_Type = value;
				SetVerticesDirty();
			}
		}

		public bool preserveAspect
		{
			get { return m_PreserveAspect; }
			set
			{
				if (m_PreserveAspect == value)
					return;
				m_PreserveAspect = value;
				SetVerticesDirty();
			}
		}

		public override Texture mainTexture
		{
			get
			{
				Sprite s = activeSprite;
				if (s == null)
				{
					if (material != null && material.mainTexture != null)
						return material.mainTexture;
					return s_WhiteTexture;
				}
				return s.texture;
			}
		}

		public override Material material
		{
			get { return base.material; }
			set { base.material = value; }
		}

		Vector2 spriteSize
		{
			get
			{
				Sprite s = activeSprite;
				return s == null ? Vector2.zero : s.rect.size;
			}
		}

		Rect GetDrawingRect()
		{
			Rect r = GetPixelAdjustedRect();
			Vector2 size = spriteSize;
			if (!m_PreserveAspect || size.x <= 0f || size.y <= 0f)
				return r;
			float spriteRatio = size.x / size.y;
			float rectRatio = r.width / r.height;
			Vector2 pivot = rectTransform.pivot;
			if (spriteRatio > rectRatio)
			{
				float oldHeight = r.height;
				r.height = r.width / spriteRatio;
				r.y += (oldHeight - r.height) * pivot.y;
			}
			else
			{
				float oldWidth = r.width;
				r.width = r.height * spriteRatio;
				r.x += (oldWidth - r.width) * pivot.x;
			}
			return r;
		}

		protected override void OnPopulateMesh(VertexHelper toFill)
		{
			Rect r = GetDrawingRect();
			float u0 = 0f;
			float v0 = 0f;
			float u1 = 1f;
			float v1 = 1f;
			if (m_Type == Type.Filled && (m_FillMethod == FillMethod.Horizontal || m_FillMethod == FillMethod.Vertical))
			{
				if (m_FillMethod == FillMethod.Horizontal)
				{
					float w = r.width * m_FillAmount;
					if (m_FillOrigin == 1)
					{
						r.xMin = r.xMax - w;
						u0 = 1f - m_FillAmount;
					}
					else
					{
						r.width = w;
						u1 = m_FillAmount;
					}
				}
				else
				{
					float h = r.height * m_FillAmount;
					if (m_FillOrigin == 1)
					{
						r.yMin = r.yMax - h;
						v0 = 1f - m_FillAmount;
					}
					else
					{
						r.height = h;
						v1 = m_FillAmount;
					}
				}
			}
			toFill.Clear();
			if (m_Type == Type.Filled && m_FillAmount <= 0f)
				return;
			Color32 c = color;
			toFill.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector4(u0, v0));
			toFill.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector4(u0, v1));
			toFill.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector4(u1, v1));
			toFill.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector4(u1, v0));
			toFill.AddTriangle(0, 1, 2);
			toFill.AddTriangle(2, 3, 0);
		}

		public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
		{
			return true;
		}
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField]
		Texture m_Texture;

		[SerializeField]
		Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

		public override Texture mainTexture
		{
			get
			{
				if (m_Texture == null)
				{
					if (material != null && material.mainTexture != null)
						return material.mainTexture;
					return s_WhiteTexture;
				}
				return m_Texture;
			}
		}

		public Texture texture
		{
			get { return m_Texture; }
			set
			{
				if (ReferenceEquals(m_Texture, value))
					return;
				m_Texture = value;
				SetVerticesDirty();
				SetMaterialDirty();
			}
		}

		protected override void OnPopulateMesh(VertexHelper vh)
		{
			Rect r = GetPixelAdjustedRect();
			Rect uv = m_UVRect;
			Color32 c = color;
			vh.Clear();
			vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector4(uv.xMin, uv.yMin));
			vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector4(uv.xMin, uv.yMax));
			vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector4(uv.xMax, uv.yMax));
			vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector4(uv.xMax, uv.yMin));
			vh.AddTriangle(0, 1, 2);
			vh.AddTriangle(2, 3, 0);
		}
	}
}
