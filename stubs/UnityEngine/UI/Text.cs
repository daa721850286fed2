// Stand-in of the Unity engine: UnityEngine.UI Text, a graphic that lays its string out with TextGenerator.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	[Serializable]
	public class FontData
	{
		public Font font;
		public int fontSize = 14;
		public FontStyle fontStyle = FontStyle.Normal;
		public bool bestFit;
		public int minSize = 10;
		public int maxSize = 40;
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public bool alignByGeometry;
		public bool richText = true;
		public HorizontalWrapMode horizontalOverflow = HorizontalWrapMode.Wrap;
		public VerticalWrapMode verticalOverflow = VerticalWrapMode.Truncate;
		public float lineSpacing = 1f;

		public static FontData defaultFontData
		{
			get { return new FontData(); }
		}
	}

	public class Text : MaskableGraphic, ILayoutElement
	{
		[SerializeField]
		FontData m_FontData = FontData.defaultFontData;

		[TextArea(3, 10)]
		[SerializeField]
		protected string m_Text = string.Empty;

		[NonSerialized]
		TextGenerator m_TextCache;

		[NonSerialized]
		protected bool m_DisableFontTextureRebuiltCallback;

		[NonSerialized]
		readonly UIVertex[] m_TempVerts = new UIVertex[4];

		protected Text()
		{
			useLegacyMeshGeneration = false;
		}

		public TextGenerator cachedTextGenerator
		{
			get
			{
				if (m_TextCache == null)
					m_TextCache = new TextGenerator();
				return m_TextCache;
			}
		}

		public override Texture mainTexture
		{
			get
			{
				if (font != null && font.material != null && font.material.mainTexture != null)
					return font.material.mainTexture;
				if (m_Material != null)
					return m_Material.mainTexture;
				return base.mainTexture;
			}
		}

		public Font font
		{
			get { return m_FontData.font; }
			set
			{
				if (m_FontData.font == value)
					return;
				m_FontData.font = value;
				SetAllDirty();
			}
		}

		public virtual string text
		{
			get { return m_Text; }
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					if (string.IsNullOrEmpty(m_Text))
						return;
					m_Text = "";
					SetVerticesDirty();
				}
				else if (m_Text != value)
				{
					m_Text = value;
					SetVerticesDirty();
					SetLayoutDirty();
				}
			}
		}

		public TextAnchor alignment
		{
			get { return m_FontData.alignment; }
			set { m_FontData.alignment = value; SetVerticesDirty(); SetLayoutDirty(); }
		}

		public float pixelsPerUnit
		{
			get
			{
				Canvas c = canvas;
				if (c == null)
					return 1f;
				if (font == null || font.dynamic)
					return c.scaleFactor;
				if (m_FontData.fontSize <= 0 || font.fontSize <= 0)
					return 1f;
				return font.fontSize / (float)m_FontData.fontSize;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			cachedTextGenerator.Invalidate();
		}

		protected override void OnDisable()
		{
			base.OnDisable();
		}

		protected override void UpdateGeometry()
		{
			if (font != null)
				base.UpdateGeometry();
		}

		public TextGenerationSettings GetGenerationSettings(Vector2 extents)
		{
			TextGenerationSettings settings = new TextGenerationSettings();
			settings.generationExtents = extents;
			if (font != null && font.dynamic)
			{
				settings.fontSize = m_FontData.fontSize;
				settings.resizeTextMinSize = m_FontData.minSize;
				settings.resizeTextMaxSize = m_FontData.maxSize;
			}
			settings.textAnchor = m_FontData.alignment;
			settings.alignByGeometry = m_FontData.alignByGeometry;
			settings.scaleFactor = pixelsPerUnit;
			settings.color = color;
			settings.font = font;
			settings.pivot = rectTransform.pivot;
			settings.richText = m_FontData.richText;
			settings.lineSpacing = m_FontData.lineSpacing;
			settings.fontStyle = m_FontData.fontStyle;
			settings.resizeTextForBestFit = m_FontData.bestFit;
			settings.updateBounds = false;
			settings.horizontalOverflow = m_FontData.horizontalOverflow;
			settings.verticalOverflow = m_FontData.verticalOverflow;
			return settings;
		}

		public static Vector2 GetTextAnchorPivot(TextAnchor anchor)
		{
			int a = (int)anchor;
			return new Vector2((a % 3) * 0.5f, 1f - (a / 3) * 0.5f);
		}

		protected override void OnPopulateMesh(VertexHelper toFill)
		{
			if (font == null)
				return;
			m_DisableFontTextureRebuiltCallback = true;
			Vector2 extents = rectTransform.rect.size;
			TextGenerationSettings settings = GetGenerationSettings(extents);
			cachedTextGenerator.PopulateWithErrors(text, settings, gameObject);
			IList<UIVertex> verts = cachedTextGenerator.verts;
			float unitsPerPixel = 1f / pixelsPerUnit;
			int vertCount = verts.Count;
			toFill.Clear();
			for (int i = 0; i < vertCount; ++i)
			{
				int tempVertsIndex = i & 3;
				m_TempVerts[tempVertsIndex] = verts[i];
				m_TempVerts[tempVertsIndex].position *= unitsPerPixel;
				if (tempVertsIndex == 3)
					toFill.AddUIVertexQuad(m_TempVerts);
			}
			m_DisableFontTextureRebuiltCallback = false;
		}

		public override string ToString()
		{
			return m_Text;
		}
	}
}
