// Stand-in of TextMeshPro (namespace TMPro): text components, font and sprite assets; text is parsed for its characters, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public enum TextAlignmentOptions
	{
		TopLeft = 257, Top = 258, TopRight = 260, TopJustified = 264, TopFlush = 272, TopGeoAligned = 288,
		Left = 513, Center = 514, Right = 516, Justified = 520, Flush = 528, CenterGeoAligned = 544,
		BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, BottomJustified = 1032, BottomFlush = 1040, BottomGeoAligned = 1056,
		BaselineLeft = 2049, Baseline = 2050, BaselineRight = 2052, BaselineJustified = 2056, BaselineFlush = 2064, BaselineGeoAligned = 2080,
		MidlineLeft = 4097, Midline = 4098, MidlineRight = 4100, MidlineJustified = 4104, MidlineFlush = 4112, MidlineGeoAligned = 4128,
		CaplineLeft = 8193, Capline = 8194, CaplineRight = 8196, CaplineJustified = 8200, CaplineFlush = 8208, CaplineGeoAligned = 8224,
		Converted = 65535
	}

	[Flags]
	public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64, Superscript = 128, Subscript = 256, Highlight = 512 }

	public enum TextOverflowModes { Overflow = 0, Ellipsis = 1, Masking = 2, Truncate = 3, ScrollRect = 4, Page = 5, Linked = 6 }

	public abstract class TMP_Asset : ScriptableObject
	{
		public int hashCode;
		public Material material;
		public int materialHashCode;
	}

	public class TMP_FontAsset : TMP_Asset
	{
		public List<TMP_FontAsset> fallbackFontAssetTable = new List<TMP_FontAsset>();

		public bool HasCharacter(char character)
		{
			return true;
		}
	}

	[Serializable]
	public class TMP_Sprite
	{
		public int id;
		public string name;
		public int hashCode;
		public int unicode;
		public Vector2 pivot;
		public Sprite sprite;
		public float x;
		public float y;
		public float width;
		public float height;
		public float xOffset;
		public float yOffset;
		public float xAdvance;
		public float scale = 1f;
	}

	public class TMP_SpriteAsset : TMP_Asset
	{
		public Texture spriteSheet;
		public List<TMP_Sprite> spriteInfoList = new List<TMP_Sprite>();
		public List<TMP_SpriteAsset> fallbackSpriteAssets = new List<TMP_SpriteAsset>();

		public int GetSpriteIndexFromName(string name)
		{
			for (int i = 0; i < spriteInfoList.Count; i++)
			{
				if (spriteInfoList[i].name == name)
					return i;
			}
			return -1;
		}
	}

	public static class TMP_Settings
	{
		static readonly List<TMP_FontAsset> s_FallbackFontAssets = new List<TMP_FontAsset>();

		public static List<TMP_FontAsset> fallbackFontAssets
		{
			get { return s_FallbackFontAssets; }
		}

		public static TMP_FontAsset defaultFontAsset { get; set; }

		public static TMP_SpriteAsset defaultSpriteAsset { get; set; }

		internal static void Reset()
		{
			s_FallbackFontAssets.Clear();
			defaultFontAsset = null;
			defaultSpriteAsset = null;
		}
	}

	public struct TMP_CharacterInfo
	{
		public char character;
		public int index;
		public int lineNumber;
		public bool isVisible;
	}

	public struct TMP_LineInfo
	{
		public int firstCharacterIndex;
		public int lastCharacterIndex;
		public int characterCount;
	}

	public class TMP_TextInfo
	{
		public TMP_Text textComponent;
		public int characterCount;
		public int spriteCount;
		public int spaceCount;
		public int wordCount;
		public int linkCount;
		public int lineCount;
		public int pageCount = 1;
		public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
		public TMP_LineInfo[] lineInfo = new TMP_LineInfo[0];

		public TMP_TextInfo()
		{
		}

		public TMP_TextInfo(TMP_Text textComponent)
		{
			this.textComponent = textComponent;
		}

		public void Clear()
		{
			characterCount = 0;
			spriteCount = 0;
			spaceCount = 0;
			wordCount = 0;
			linkCount = 0;
			lineCount = 0;
			characterInfo = new TMP_CharacterInfo[0];
			lineInfo = new TMP_LineInfo[0];
		}
	}

	public abstract class TMP_Text : MaskableGraphic
	{
		[SerializeField]
		protected string m_text = "";

		[SerializeField]
		protected TMP_FontAsset m_fontAsset;

		[SerializeField]
		protected Material m_sharedMaterial;

		[SerializeField]
		protected float m_fontSize = 36f;

		[SerializeField]
		protected FontStyles m_fontStyle = FontStyles.Normal;

		[SerializeField]
		protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;

		[SerializeField]
		protected bool m_isRichText = true;

		[SerializeField]
		protected int m_maxVisibleCharacters = 99999;

		[NonSerialized]
		protected TMP_TextInfo m_textInfo;

		[NonSerialized]
		bool m_Parsed;

		public virtual string text
		{
			get { return m_text; }
			set
			{
				if (m_text == value)
					return;
				m_text = value ?? "";
				havePropertiesChanged = true;
				m_Parsed = false;
				SetVerticesDirty();
				SetLayoutDirty();
			}
		}

		public void SetText(string sourceText)
		{
			text = sourceText;
		}

		public void SetText(string sourceText, bool syncTextInputBox)
		{
			text = sourceText;
		}

		public void SetText(string sourceText, float arg0)
		{
			SetText(sourceText, arg0, 0f, 0f);
		}

		public void SetText(string sourceText, float arg0, float arg1)
		{
			SetText(sourceText, arg0, arg1, 0f);
		}

		public void SetText(string sourceText, float arg0, float arg1, float arg2)
		{
			float[] args = { arg0, arg1, arg2 };
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < sourceText.Length; i++)
			{
				char c = sourceText[i];
				int close = c == '{' ? sourceText.IndexOf('}', i) : -1;
				if (close > i)
				{
					string body = sourceText.Substring(i + 1, close - i - 1);
					string[] parts = body.Split(':');
					int index;
					if (int.TryParse(parts[0], out index) && index >= 0 && index < 3)
					{
						int decimals = 0;
						if (parts.Length > 1)
							decimals = parts[1].Length - parts[1].IndexOf('.') - 1;
						sb.Append(args[index].ToString("F" + Mathf.Max(0, decimals), System.Globalization.CultureInfo.InvariantCulture));
						i = close;
						continue;
					}
				}
				sb.Append(c);
			}
			text = sb.ToString();
		}

		public void SetText(StringBuilder sourceText)
		{
			text = sourceText == null ? "" : sourceText.ToString();
		}

		public void SetCharArray(char[] sourceText)
		{
			text = sourceText == null ? "" : new string(sourceText);
		}

		public void SetCharArray(char[] sourceText, int start, int length)
		{
			text = sourceText == null ? "" : new string(sourceText, start, length);
		}

		public override Color color
		{
			get { return base.color; }
			set
			{
				base.color = value;
				havePropertiesChanged = true;
			}
		}

		public float alpha
		{
			get { return color.a; }
			set
			{
				Color c = color;
				c.a = value;
				color = c;
			}
		}

		public TMP_FontAsset font
		{
			get { return m_fontAsset; }
			set
			{
				if (m_fontAsset == value)
					return;
				m_fontAsset = value;
				havePropertiesChanged = true;
				SetAllDirty();
			}
		}

		public virtual Material fontSharedMaterial
		{
			get { return m_sharedMaterial != null ? m_sharedMaterial : m_fontAsset != null ? m_fontAsset.material : null; }
			set
			{
				m_sharedMaterial = value;
				SetMaterialDirty();
			}
		}

		public virtual Material fontMaterial
		{
			get { return fontSharedMaterial; }
			set { fontSharedMaterial = value; }
		}

		public virtual Material[] fontSharedMaterials
		{
			get { return new[] { fontSharedMaterial }; }
			set { fontSharedMaterial = value != null && value.Length > 0 ? value[0] : null; }
		}

		public virtual Material[] fontMaterials
		{
			get { return fontSharedMaterials; }
			set { fontSharedMaterials = value; }
		}

		public override Material material
		{
			get { return fontSharedMaterial; }
			set { fontSharedMaterial = value; }
		}

		public TMP_SpriteAsset spriteAsset { get; set; }

		public float fontSize
		{
			get { return m_fontSize; }
			set
			{
				m_fontSize = value;
				havePropertiesChanged = true;
				SetVerticesDirty();
				SetLayoutDirty();
			}
		}

		public float fontSizeMin { get; set; } = 18f;

		public float fontSizeMax { get; set; } = 72f;

		public bool enableAutoSizing { get; set; }

		public FontStyles fontStyle
		{
			get { return m_fontStyle; }
			set
			{
				m_fontStyle = value;
				havePropertiesChanged = true;
				SetVerticesDirty();
			}
		}

		public TextAlignmentOptions alignment
		{
			get { return m_textAlignment; }
			set
			{
				m_textAlignment = value;
				havePropertiesChanged = true;
				SetVerticesDirty();
			}
		}

		public bool richText
		{
			get { return m_isRichText; }
			set
			{
				m_isRichText = value;
				m_Parsed = false;
				havePropertiesChanged = true;
				SetVerticesDirty();
			}
		}

		public int maxVisibleCharacters
		{
			get { return m_maxVisibleCharacters; }
			set
			{
				m_maxVisibleCharacters = value;
				havePropertiesChanged = true;
				SetVerticesDirty();
			}
		}

		public int maxVisibleWords { get; set; } = 99999;

		public int maxVisibleLines { get; set; } = 99999;

		public int firstVisibleCharacter { get; set; }

		public int pageToDisplay { get; set; } = 1;

		public bool enableWordWrapping { get; set; } = true;

		public TextOverflowModes overflowMode { get; set; }

		public float characterSpacing { get; set; }

		public float wordSpacing { get; set; }

		public float lineSpacing { get; set; }

		public float paragraphSpacing { get; set; }

		public Vector4 margin { get; set; }

		public bool enableKerning { get; set; } = true;

		public bool extraPadding { get; set; }

		public bool isRightToLeftText { get; set; }

		public bool autoSizeTextContainer { get; set; }

		public bool isOverlay { get; set; }

		public bool parseCtrlCharacters { get; set; } = true;

		public Color32 faceColor { get; set; } = new Color32(255, 255, 255, 255);

		public Color32 outlineColor { get; set; } = new Color32(0, 0, 0, 255);

		public float outlineWidth { get; set; }

		public bool enableVertexGradient { get; set; }

		public bool havePropertiesChanged { get; set; }

		public int wrapWidth { get; set; }

		public int fadeSize { get; set; }

		public int fadeStart { get; set; }

		public TMP_TextInfo textInfo
		{
			get
			{
				EnsureParsed();
				return m_textInfo;
			}
		}

		public bool isTextOverflowing
		{
			get { return false; }
		}

		public float preferredWidth
		{
			get
			{
				string[] lines = GetParsedText().Split('\n');
				int longest = 0;
				foreach (string l in lines)
					longest = Math.Max(longest, l.Length);
				return longest * m_fontSize * 0.5f;
			}
		}

		public float preferredHeight
		{
			get { return textInfo.lineCount * m_fontSize * 1.2f; }
		}

		public float renderedWidth
		{
			get { return preferredWidth; }
		}

		public float renderedHeight
		{
			get { return preferredHeight; }
		}

		public Vector2 GetPreferredValues()
		{
			return new Vector2(preferredWidth, preferredHeight);
		}

		public Vector2 GetPreferredValues(string text)
		{
			string old = m_text;
			m_text = text ?? "";
			m_Parsed = false;
			Vector2 result = GetPreferredValues();
			m_text = old;
			m_Parsed = false;
			return result;
		}

		public Bounds bounds
		{
			get
			{
				Vector2 size = GetPreferredValues();
				return new Bounds(Vector3.zero, new Vector3(size.x, size.y, 0f));
			}
		}

		public Bounds textBounds
		{
			get { return bounds; }
		}

		public int characterCount
		{
			get { return textInfo.characterCount; }
		}

		public string GetParsedText()
		{
			return StripTags(m_text ?? "");
		}

		string StripTags(string s)
		{
			if (!m_isRichText)
				return s;
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '<')
				{
					int close = s.IndexOf('>', i);
					if (close > i)
					{
						string tag = s.Substring(i + 1, close - i - 1);
						if (tag.StartsWith("sprite"))
							sb.Append('\u25A1');
						i = close;
						continue;
					}
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		void EnsureParsed()
		{
			if (m_textInfo == null)
				m_textInfo = new TMP_TextInfo(this);
			if (m_Parsed)
				return;
			m_Parsed = true;
			string parsed = GetParsedText();
			List<TMP_CharacterInfo> chars = new List<TMP_CharacterInfo>();
			List<TMP_LineInfo> lines = new List<TMP_LineInfo>();
			int line = 0;
			int lineStart = 0;
			int spaces = 0;
			int words = 0;
			bool inWord = false;
			for (int i = 0; i < parsed.Length; i++)
			{
				char c = parsed[i];
				bool visible = !char.IsWhiteSpace(c) && !char.IsControl(c);
				chars.Add(new TMP_CharacterInfo { character = c, index = i, lineNumber = line, isVisible = visible });
				if (c == ' ')
					spaces++;
				if (char.IsLetterOrDigit(c))
				{
					if (!inWord)
						words++;
					inWord = true;
				}
				else
					inWord = false;
				if (c == '\n')
				{
					lines.Add(new TMP_LineInfo { firstCharacterIndex = lineStart, lastCharacterIndex = i, characterCount = i - lineStart + 1 });
					line++;
					lineStart = i + 1;
				}
			}
			if (parsed.Length > 0)
				lines.Add(new TMP_LineInfo { firstCharacterIndex = lineStart, lastCharacterIndex = parsed.Length - 1, characterCount = parsed.Length - lineStart });
			m_textInfo.characterCount = chars.Count;
			m_textInfo.characterInfo = chars.ToArray();
			m_textInfo.lineInfo = lines.ToArray();
			m_textInfo.lineCount = lines.Count;
			m_textInfo.spaceCount = spaces;
			m_textInfo.wordCount = words;
			int sprites = 0;
			foreach (char c in parsed)
			{
				if (c == '\u25A1')
					sprites++;
			}
			m_textInfo.spriteCount = sprites;
		}

		public void ForceMeshUpdate()
		{
			m_Parsed = false;
			EnsureParsed();
			havePropertiesChanged = false;
		}

		public void ForceMeshUpdate(bool ignoreActiveState, bool forceTextReparsing = false)
		{
			ForceMeshUpdate();
		}

		public TMP_TextInfo GetTextInfo(string text)
		{
			string old = m_text;
			m_text = text ?? "";
			m_Parsed = false;
			EnsureParsed();
			TMP_TextInfo info = m_textInfo;
			m_textInfo = null;
			m_text = old;
			m_Parsed = false;
			return info;
		}

		public virtual void UpdateMeshPadding()
		{
		}

		public virtual void ClearMesh()
		{
		}

		protected override void OnPopulateMesh(VertexHelper toFill)
		{
			toFill.Clear();
		}

		public override void SetVerticesDirty()
		{
			m_Parsed = false;
			base.SetVerticesDirty();
		}
	}

	public class TextMeshProUGUI : TMP_Text
	{
		public Canvas canvasComponent
		{
			get { return canvas; }
		}
	}

	public class TextMeshPro : TMP_Text
	{
		public int sortingOrder { get; set; }

		public int sortingLayerID { get; set; }
	}
}
