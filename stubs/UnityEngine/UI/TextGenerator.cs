// Stand-in of the Unity engine: Font, TextGenerator and its settings, laying text out as fixed-width glyph quads.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

	public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }

	public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }

	public class Font : Object
	{
		public Font()
		{
		}

		public Material material { get; set; }

		public bool dynamic
		{
			get { return true; }
		}

		public int fontSize { get; set; } = 16;

		public static event Action<Font> textureRebuilt;

		internal static void Reset()
		{
			textureRebuilt = null;
		}
	}

	public struct UICharInfo
	{
		public Vector2 cursorPos;
		public float charWidth;
	}

	public struct UILineInfo
	{
		public int startCharIdx;
		public int height;
		public float topY;
		public float leading;
	}

	public struct TextGenerationSettings
	{
		public Font font;
		public Color color;
		public int fontSize;
		public float lineSpacing;
		public bool richText;
		public float scaleFactor;
		public FontStyle fontStyle;
		public TextAnchor textAnchor;
		public bool alignByGeometry;
		public bool resizeTextForBestFit;
		public int resizeTextMinSize;
		public int resizeTextMaxSize;
		public bool updateBounds;
		public VerticalWrapMode verticalOverflow;
		public HorizontalWrapMode horizontalOverflow;
		public Vector2 generationExtents;
		public Vector2 pivot;
		public bool generateOutOfBounds;
	}

	public sealed class TextGenerator : IDisposable
	{
		readonly List<UIVertex> m_Verts = new List<UIVertex>();
		readonly List<UICharInfo> m_Characters = new List<UICharInfo>();
		readonly List<UILineInfo> m_Lines = new List<UILineInfo>();
		string m_LastString;
		TextGenerationSettings m_LastSettings;
		bool m_HasGenerated;
		Rect m_Extents;

		public TextGenerator()
		{
		}

		public void Dispose()
		{
		}

		public IList<UIVertex> verts
		{
			get { return m_Verts; }
		}

		public int characterCount
		{
			get { return Mathf.Max(0, m_Characters.Count - 1); }
		}

		public int fontSizeUsedForBestFit { get; private set; }

		public void Invalidate()
		{
			m_HasGenerated = false;
		}

		public void GetCharacters(List<UICharInfo> characters)
		{
			characters.Clear();
			characters.AddRange(m_Characters);
		}

		public UICharInfo[] GetCharactersArray()
		{
			return m_Characters.ToArray();
		}

		public UILineInfo[] GetLinesArray()
		{
			return m_Lines.ToArray();
		}

		public bool PopulateWithErrors(string str, TextGenerationSettings settings, GameObject context)
		{
			return Populate(str, settings);
		}

		public bool Populate(string str, TextGenerationSettings settings)
		{
			if (m_HasGenerated && str == m_LastString && SameSettings(settings, m_LastSettings))
				return true;
			m_LastString = str;
			m_LastSettings = settings;
			m_HasGenerated = true;
			Generate(str ?? "", settings);
			return true;
		}

		static bool SameSettings(TextGenerationSettings a, TextGenerationSettings b)
		{
			return a.font == b.font && a.color == b.color && a.fontSize == b.fontSize && a.lineSpacing == b.lineSpacing && a.richText == b.richText && a.scaleFactor == b.scaleFactor && a.fontStyle == b.fontStyle && a.textAnchor == b.textAnchor && a.resizeTextForBestFit == b.resizeTextForBestFit && a.resizeTextMinSize == b.resizeTextMinSize && a.resizeTextMaxSize == b.resizeTextMaxSize && a.verticalOverflow == b.verticalOverflow && a.horizontalOverflow == b.horizontalOverflow && a.generationExtents == b.generationExtents && a.pivot == b.pivot;
		}

		static int TagLength(string s, int i, out Color32? colour, out bool closeColour)
		{
			colour = null;
			closeColour = false;
			if (s[i] != '<')
				return 0;
			int end = s.IndexOf('>', i);
			if (end < 0)
				return 0;
			string tag = s.Substring(i + 1, end - i - 1);
			string lower = tag.ToLowerInvariant();
			if (lower == "b" || lower == "/b" || lower == "i" || lower == "/i" || lower == "/size" || lower == "/material" || lower.StartsWith("size=") || lower.StartsWith("material=") || lower.StartsWith("quad"))
				return end - i + 1;
			if (lower == "/color")
			{
				closeColour = true;
				return end - i + 1;
			}
			if (lower.StartsWith("color="))
			{
				colour = ParseColour(tag.Substring(6).Trim('"'));
				return end - i + 1;
			}
			return 0;
		}

		static Color32 ParseColour(string value)
		{
			if (value.StartsWith("#"))
			{
				string hex = value.Substring(1);
				if (hex.Length == 3 || hex.Length == 4)
				{
					string expanded = "";
					foreach (char ch in hex)
						expanded += new string(ch, 2);
					hex = expanded;
				}
				byte r = 255, g = 255, b = 255, a = 255;
				try
				{
					if (hex.Length >= 6)
					{
						r = Convert.ToByte(hex.Substring(0, 2), 16);
						g = Convert.ToByte(hex.Substring(2, 2), 16);
						b = Convert.ToByte(hex.Substring(4, 2), 16);
					}
					if (hex.Length >= 8)
						a = Convert.ToByte(hex.Substring(6, 2), 16);
				}
				catch (FormatException)
				{
				}
				return new Color32(r, g, b, a);
			}
			switch (value.ToLowerInvariant())
			{
				case "black": return new Color32(0, 0, 0, 255);
				case "red": return new Color32(255, 0, 0, 255);
				case "green": return new Color32(0, 128, 0, 255);
				case "blue": return new Color32(0, 0, 255, 255);
				case "yellow": return new Color32(255, 255, 0, 255);
				case "grey": case "gray": return new Color32(128, 128, 128, 255);
				case "orange": return new Color32(255, 165, 0, 255);
				default: return new Color32(255, 255, 255, 255);
			}
		}

		static float GlyphWidth(int fontSize)
		{
			return fontSize * 0.5f;
		}

		static List<int> BreakLines(float[] widths, string s, bool wrap, float maxWidth)
		{
			List<int> starts = new List<int> { 0 };
			float x = 0f;
			int lineStart = 0;
			int lastSpace = -1;
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\n')
				{
					starts.Add(i + 1);
					lineStart = i + 1;
					x = 0f;
					lastSpace = -1;
					continue;
				}
				float w = widths[i];
				if (wrap && w > 0f && x + w > maxWidth && i > lineStart && c != ' ')
				{
					int newStart = lastSpace >= lineStart ? lastSpace + 1 : i;
					starts.Add(newStart);
					lineStart = newStart;
					lastSpace = -1;
					x = 0f;
					for (int j = newStart; j < i; j++)
						x += widths[j];
				}
				if (c == ' ')
					lastSpace = i;
				x += w;
			}
			return starts;
		}

		void Generate(string s, TextGenerationSettings settings)
		{
			int size = settings.fontSize > 0 ? settings.fontSize : settings.font != null ? settings.font.fontSize : 14;
			float scale = settings.scaleFactor > 0f ? settings.scaleFactor : 1f;
			Vector2 extents = settings.generationExtents * scale;
			if (settings.resizeTextForBestFit)
			{
				int best = Mathf.Max(1, settings.resizeTextMinSize);
				for (int candidate = Mathf.Max(best, settings.resizeTextMaxSize); candidate >= best; candidate--)
				{
					if (Layout(s, settings, candidate, scale, extents, true))
					{
						best = candidate;
						break;
					}
				}
				size = best;
			}
			fontSizeUsedForBestFit = size;
			Layout(s, settings, size, scale, extents, false);
		}

		bool Layout(string s, TextGenerationSettings settings, int size, float scale, Vector2 extents, bool measureOnly)
		{
			float glyph = GlyphWidth(size) * scale;
			float lineSpacing = settings.lineSpacing == 0f ? 1f : settings.lineSpacing;
			int lineHeight = Mathf.CeilToInt(size * scale * 1.15f * lineSpacing);
			float[] widths = new float[s.Length];
			Color32[] colours = new Color32[s.Length];
			Stack<Color32> colourStack = new Stack<Color32>();
			Color32 current = settings.color;
			for (int i = 0; i < s.Length; i++)
			{
				Color32? open = null;
				bool close = false;
				int tagLength = settings.richText ? TagLength(s, i, out open, out close) : 0;
				if (tagLength > 0)
				{
					if (open.HasValue)
					{
						colourStack.Push(current);
						current = open.Value;
					}
					else if (close && colourStack.Count > 0)
						current = colourStack.Pop();
					for (int j = 0; j < tagLength; j++)
					{
						widths[i + j] = 0f;
						colours[i + j] = current;
					}
					i += tagLength - 1;
					continue;
				}
				widths[i] = s[i] == '\n' || s[i] == '\r' ? 0f : glyph;
				colours[i] = current;
			}
			bool wrap = settings.horizontalOverflow == HorizontalWrapMode.Wrap && extents.x > 0f;
			List<int> starts = BreakLines(widths, s, wrap, extents.x);
			float totalHeight = starts.Count * lineHeight;
			if (measureOnly)
			{
				float widest = 0f;
				for (int l = 0; l < starts.Count; l++)
				{
					int end = l + 1 < starts.Count ? starts[l + 1] : s.Length;
					float w = 0f;
					for (int i = starts[l]; i < end; i++)
						w += widths[i];
					widest = Mathf.Max(widest, w);
				}
				return totalHeight <= extents.y && (wrap || widest <= extents.x);
			}
			m_Verts.Clear();
			m_Characters.Clear();
			m_Lines.Clear();
			int anchor = (int)settings.textAnchor;
			float hAlign = (anchor % 3) * 0.5f;
			float vAlign = 1f - (anchor / 3) * 0.5f;
			Rect area = new Rect(-settings.pivot.x * extents.x, -settings.pivot.y * extents.y, extents.x, extents.y);
			float top = area.yMax - (extents.y - totalHeight) * (1f - vAlign);
			float minX = float.MaxValue;
			float maxX = float.MinValue;
			for (int l = 0; l < starts.Count; l++)
			{
				int start = starts[l];
				int end = l + 1 < starts.Count ? starts[l + 1] : s.Length;
				float lineWidth = 0f;
				for (int i = start; i < end; i++)
				{
					if (s[i] != ' ' || i < end - 1)
						lineWidth += widths[i];
				}
				float x = area.xMin + (extents.x - lineWidth) * hAlign;
				float y = top - l * lineHeight;
				m_Lines.Add(new UILineInfo { startCharIdx = start, height = lineHeight, topY = y, leading = 0f });
				minX = Mathf.Min(minX, x);
				maxX = Mathf.Max(maxX, x + lineWidth);
				for (int i = start; i < end; i++)
				{
					float w = widths[i];
					m_Characters.Add(new UICharInfo { cursorPos = new Vector2(x, y), charWidth = w });
					float bottom = y - lineHeight;
					UIVertex v = UIVertex.simpleVert;
					v.color = colours[i];
					v.position = new Vector3(x, y);
					v.uv0 = new Vector4(0f, 1f);
					m_Verts.Add(v);
					v.position = new Vector3(x + w, y);
					v.uv0 = new Vector4(1f, 1f);
					m_Verts.Add(v);
					v.position = new Vector3(x + w, bottom);
					v.uv0 = new Vector4(1f, 0f);
					m_Verts.Add(v);
					v.position = new Vector3(x, bottom);
					v.uv0 = new Vector4(0f, 0f);
					m_Verts.Add(v);
					x += w;
				}
			}
			float endY = m_Lines.Count > 0 ? m_Lines[m_Lines.Count - 1].topY : top;
			float endX = m_Characters.Count > 0 ? m_Characters[m_Characters.Count - 1].cursorPos.x + m_Characters[m_Characters.Count - 1].charWidth : area.xMin;
			m_Characters.Add(new UICharInfo { cursorPos = new Vector2(endX, endY), charWidth = 0f });
			if (minX > maxX)
			{
				minX = area.xMin;
				maxX = area.xMin;
			}
			m_Extents = new Rect(minX / scale, (top - totalHeight) / scale, (maxX - minX) / scale, totalHeight / scale);
			return true;
		}
	}
}
