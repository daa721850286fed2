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

		public enum OriginHorizontal { Left = 0, Right = 1 }

		public enum OriginVertical { Bottom = 0, Top = 1 }

		public enum Origin90 { BottomLeft = 0, TopLeft = 1, TopRight = 2, BottomRight = 3 }

		public enum Origin180 { Bottom = 0, Left = 1, Top = 2, Right = 3 }

		public enum Origin360 { Bottom = 0, Right = 1, Top = 2, Left = 3 }

		[SerializeField]
		Sprite m_Sprite;

		[NonSerialized]
		Sprite m_OverrideSprite;

		[SerializeField]
		Type m_Type = Type.Simple;

		[SerializeField]
		bool m_PreserveAspect;

		[SerializeField]
		bool m_FillCenter = true;

		[SerializeField]
		FillMethod m_FillMethod = FillMethod.Radial360;

		[SerializeField]
		float m_FillAmount = 1f;

		[SerializeField]
		bool m_FillClockwise = true;

		[SerializeField]
		int m_FillOrigin;

		[SerializeField]
		bool m_UseSpriteMesh;

		[SerializeField]
		float m_PixelsPerUnitMultiplier = 1f;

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

		public bool fillCenter
		{
			get { return m_FillCenter; }
			set { m_FillCenter = value; SetVerticesDirty(); }
		}

		public FillMethod fillMethod
		{
			get { return m_FillMethod; }
			set
			{
				if (m_FillMethod == value)
					return;
				m_FillMethod = value;
				m_FillOrigin = 0;
				SetVerticesDirty();
			}
		}

		public float fillAmount
		{
			get { return m_FillAmount; }
			set
			{
				float v = Mathf.Clamp01(value);
				if (m_FillAmount == v)
					return;
				m_FillAmount = v;
				SetVerticesDirty();
			}
		}

		public bool fillClockwise
		{
			get { return m_FillClockwise; }
			set { m_FillClockwise = value; SetVerticesDirty(); }
		}

		public int fillOrigin
		{
			get { return m_FillOrigin; }
			set { m_FillOrigin = value; SetVerticesDirty(); }
		}

		public bool useSpriteMesh
		{
			get { return m_UseSpriteMesh; }
			set { m_UseSpriteMesh = value; SetVerticesDirty(); }
		}

		public float pixelsPerUnitMultiplier
		{
			get { return m_PixelsPerUnitMultiplier; }
			set { m_PixelsPerUnitMultiplier = Mathf.Max(0.01f, value); }
		}

		public float alphaHitTestMinimumThreshold { get; set; }

		public bool hasBorder
		{
			get { return false; }
		}

		public float pixelsPerUnit
		{
			get
			{
				Canvas c = canvas;
				return c == null ? 1f : c.referencePixelsPerUnit / 100f;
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

		public override void SetNativeSize()
		{
			Sprite s = activeSprite;
			if (s == null)
				return;
			Vector2 size = spriteSize / pixelsPerUnit;
			rectTransform.anchorMax = rectTransform.anchorMin;
			rectTransform.sizeDelta = size;
			SetAllDirty();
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

		public virtual void CalculateLayoutInputHorizontal()
		{
		}

		public virtual void CalculateLayoutInputVertical()
		{
		}

		public virtual float minWidth { get { return 0f; } }

		public virtual float preferredWidth { get { return activeSprite == null ? 0f : spriteSize.x / pixelsPerUnit; } }

		public virtual float flexibleWidth { get { return -1f; } }

		public virtual float minHeight { get { return 0f; } }

		public virtual float preferredHeight { get { return activeSprite == null ? 0f : spriteSize.y / pixelsPerUnit; } }

		public virtual float flexibleHeight { get { return -1f; } }

		public virtual int layoutPriority { get { return 0; } }

		public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
		{
			return true;
		}

		public void DisableSpriteOptimizations()
		{
		}

		protected override void OnCanvasHierarchyChanged()
		{
			base.OnCanvasHierarchyChanged();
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

		public Rect uvRect
		{
			get { return m_UVRect; }
			set
			{
				if (m_UVRect == value)
					return;
				m_UVRect = value;
				SetVerticesDirty();
			}
		}

		public override void SetNativeSize()
		{
			Texture tex = mainTexture;
			if (tex == null)
				return;
			int w = Mathf.RoundToInt(tex.width * uvRect.width);
			int h = Mathf.RoundToInt(tex.height * uvRect.height);
			rectTransform.anchorMax = rectTransform.anchorMin;
			rectTransform.sizeDelta = new Vector2(w, h);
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

	[RequireComponent(typeof(RectTransform))]
	public class Mask : UIBehaviour, ICanvasRaycastFilter, IMaterialModifier
	{
		[SerializeField]
		bool m_ShowMaskGraphic = true;

		[NonSerialized]
		RectTransform m_RectTransform;

		public RectTransform rectTransform
		{
			get
			{
				if (m_RectTransform == null)
					m_RectTransform = transform as RectTransform;
				return m_RectTransform;
			}
		}

		public bool showMaskGraphic
		{
			get { return m_ShowMaskGraphic; }
			set
			{
				if (m_ShowMaskGraphic == value)
					return;
				m_ShowMaskGraphic = value;
				if (graphic != null)
					graphic.SetMaterialDirty();
			}
		}

		public Graphic graphic
		{
			get { return GetComponent<Graphic>(); }
		}

		public virtual bool MaskEnabled()
		{
			return IsActive() && graphic != null;
		}

		public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
		{
			if (!isActiveAndEnabled)
				return true;
			return RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
		}

		public virtual Material GetModifiedMaterial(Material baseMaterial)
		{
			return baseMaterial;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (graphic != null)
			{
				MaskableGraphic mg = graphic as MaskableGraphic;
				if (mg != null)
					mg.isMaskingGraphic = true;
				graphic.SetMaterialDirty();
			}
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			if (graphic != null)
			{
				MaskableGraphic mg = graphic as MaskableGraphic;
				if (mg != null)
					mg.isMaskingGraphic = false;
				graphic.SetMaterialDirty();
			}
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class RectMask2D : UIBehaviour, IClipper, ICanvasRaycastFilter
	{
		[SerializeField]
		Vector4 m_Padding;

		[SerializeField]
		Vector2Int m_Softness;

		[NonSerialized]
		readonly HashSet<IClippable> m_ClipTargets = new HashSet<IClippable>();

		public Vector4 padding
		{
			get { return m_Padding; }
			set { m_Padding = value; }
		}

		public Vector2Int softness
		{
			get { return m_Softness; }
			set { m_Softness = value; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		public Rect canvasRect
		{
			get
			{
				Rect r = rectTransform.rect;
				return new Rect(r.x + m_Padding.x, r.y + m_Padding.y, r.width - m_Padding.x - m_Padding.z, r.height - m_Padding.y - m_Padding.w);
			}
		}

		public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
		{
			if (!isActiveAndEnabled)
				return true;
			return RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
		}

		public void AddClippable(IClippable clippable)
		{
			if (clippable != null)
				m_ClipTargets.Add(clippable);
		}

		public void RemoveClippable(IClippable clippable)
		{
			if (clippable == null)
				return;
			clippable.SetClipRect(new Rect(), false);
			m_ClipTargets.Remove(clippable);
		}

		public virtual void PerformClipping()
		{
			Rect clip = canvasRect;
			foreach (IClippable c in m_ClipTargets)
				c.SetClipRect(clip, true);
		}
	}

	public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
	{
		[NonSerialized]
		Graphic m_Graphic;

		protected Graphic graphic
		{
			get
			{
				if (m_Graphic == null)
					m_Graphic = GetComponent<Graphic>();
				return m_Graphic;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (graphic != null)
				graphic.SetVerticesDirty();
		}

		protected override void OnDisable()
		{
			if (graphic != null)
				graphic.SetVerticesDirty();
			base.OnDisable();
		}

		protected override void OnDidApplyAnimationProperties()
		{
			if (graphic != null)
				graphic.SetVerticesDirty();
			base.OnDidApplyAnimationProperties();
		}

		public abstract void ModifyMesh(VertexHelper vh);
	}

	public class Shadow : BaseMeshEffect
	{
		[SerializeField]
		Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

		[SerializeField]
		Vector2 m_EffectDistance = new Vector2(1f, -1f);

		[SerializeField]
		bool m_UseGraphicAlpha = true;

		public Color effectColor
		{
			get { return m_EffectColor; }
			set
			{
				m_EffectColor = value;
				if (graphic != null)
					graphic.SetVerticesDirty();
			}
		}

		public Vector2 effectDistance
		{
			get { return m_EffectDistance; }
			set
			{
				m_EffectDistance = value;
				if (graphic != null)
					graphic.SetVerticesDirty();
			}
		}

		public bool useGraphicAlpha
		{
			get { return m_UseGraphicAlpha; }
			set
			{
				m_UseGraphicAlpha = value;
				if (graphic != null)
					graphic.SetVerticesDirty();
			}
		}

		protected void ApplyShadowZeroAlloc(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
		{
			for (int i = start; i < end; i++)
			{
				UIVertex vt = verts[i];
				verts.Add(vt);
				Vector3 v = vt.position;
				v.x += x;
				v.y += y;
				vt.position = v;
				Color32 c = color;
				if (m_UseGraphicAlpha)
					c.a = (byte)(c.a * verts[i].color.a / 255);
				vt.color = c;
				verts[i] = vt;
			}
		}

		protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
		{
			ApplyShadowZeroAlloc(verts, color, start, end, x, y);
		}

		public override void ModifyMesh(VertexHelper vh)
		{
			if (!IsActive())
				return;
			List<UIVertex> output = new List<UIVertex>();
			vh.GetUIVertexStream(output);
			ApplyShadow(output, effectColor, 0, output.Count, effectDistance.x, effectDistance.y);
			vh.Clear();
			vh.AddUIVertexTriangleStream(output);
		}
	}

	public class Outline : Shadow
	{
		public override void ModifyMesh(VertexHelper vh)
		{
			if (!IsActive())
				return;
			List<UIVertex> verts = new List<UIVertex>();
			vh.GetUIVertexStream(verts);
			int count = verts.Count;
			int start = 0;
			int end = count;
			ApplyShadowZeroAlloc(verts, effectColor, start, end, effectDistance.x, effectDistance.y);
			start = end;
			end = verts.Count;
			ApplyShadowZeroAlloc(verts, effectColor, start, end, effectDistance.x, -effectDistance.y);
			start = end;
			end = verts.Count;
			ApplyShadowZeroAlloc(verts, effectColor, start, end, -effectDistance.x, effectDistance.y);
			start = end;
			end = verts.Count;
			ApplyShadowZeroAlloc(verts, effectColor, start, end, -effectDistance.x, -effectDistance.y);
			vh.Clear();
			vh.AddUIVertexTriangleStream(verts);
		}
	}
}
