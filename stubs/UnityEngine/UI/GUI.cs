// Stand-in of the Unity engine: the immediate-mode GUI (GUIStyle, GUIContent, GUI, GUILayout, GUIUtility); nothing is drawn, values are kept.
using System;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;
	}

	[Serializable]
	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";

		public static GUIContent none
		{
			get { return new GUIContent(""); }
		}

		public GUIContent()
		{
		}

		public GUIContent(string text)
		{
			this.text = text;
		}
	}

	[Serializable]
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState focused = new GUIStyleState();

		public GUIStyle()
		{
		}

		public static GUIStyle none
		{
			get { return new GUIStyle(); }
		}

		public string name { get; set; } = "";

		public Font font { get; set; }

		public int fontSize { get; set; }

		public FontStyle fontStyle { get; set; }

		public TextAnchor alignment { get; set; }

		public bool wordWrap { get; set; }

		public bool richText { get; set; } = true;

		public bool stretchWidth { get; set; }

		public bool stretchHeight { get; set; }

		public float fixedWidth { get; set; }

		public float fixedHeight { get; set; }

		public RectOffset padding { get; set; } = new RectOffset();

		public RectOffset margin { get; set; } = new RectOffset();

		public RectOffset border { get; set; } = new RectOffset();

		public float lineHeight
		{
			get { return Mathf.Round(EffectiveFontSize * 1.15f); }
		}

		int EffectiveFontSize
		{
			get { return fontSize > 0 ? fontSize : font != null ? font.fontSize : 13; }
		}

		public Vector2 CalcSize(GUIContent content)
		{
			string text = content == null ? "" : content.text ?? "";
			string[] lines = text.Split('\n');
			int longest = 0;
			foreach (string line in lines)
				longest = Math.Max(longest, line.Length);
			float width = longest * EffectiveFontSize * 0.5f + padding.horizontal;
			float height = lines.Length * lineHeight + padding.vertical;
			return new Vector2(fixedWidth > 0f ? fixedWidth : width, fixedHeight > 0f ? fixedHeight : height);
		}
	}
}
