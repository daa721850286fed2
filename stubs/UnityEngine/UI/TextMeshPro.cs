// Stand-in of TextMeshPro (namespace TMPro): text components, font and sprite assets; text is parsed for its characters, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Asset : ScriptableObject
	{
		public Material material;
	}

	public class TMP_FontAsset : TMP_Asset
	{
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
		public List<TMP_Sprite> spriteInfoList = new List<TMP_Sprite>();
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
		protected bool m_isRichText = true;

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

		public override Material material
		{
			get { return fontSharedMaterial; }
			set { fontSharedMaterial = value; }
		}

		public Vector4 margin { get; set; }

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

		public Vector2 GetPreferredValues()
		{
			return new Vector2(preferredWidth, preferredHeight);
		}

		public Bounds bounds
		{
			get
			{
				Vector2 size = GetPreferredValues();
				return new Bounds(Vector3.zero, new Vector3(size.x, size.y, 0f));
			}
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
	}
}
