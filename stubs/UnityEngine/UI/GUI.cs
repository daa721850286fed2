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

		public GUIContent(string text, string tooltip)
		{
			this.text = text;
			this.tooltip = tooltip;
		}

		public GUIContent(Texture image)
		{
			this.image = image;
		}

		public GUIContent(string text, Texture image)
		{
			this.text = text;
			this.image = image;
		}

		public GUIContent(GUIContent src)
		{
			text = src.text;
			image = src.image;
			tooltip = src.tooltip;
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

		public GUIStyle(GUIStyle other)
		{
			if (other == null)
				return;
			normal.textColor = other.normal.textColor;
			fontSize = other.fontSize;
			font = other.font;
			fontStyle = other.fontStyle;
			alignment = other.alignment;
			wordWrap = other.wordWrap;
			richText = other.richText;
			name = other.name;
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

		public float CalcHeight(GUIContent content, float width)
		{
			return CalcSize(content).y;
		}
	}

	public sealed class GUISkin : ScriptableObject
	{
		public Font font;
		public GUIStyle box = new GUIStyle();
		public GUIStyle label = new GUIStyle();
		public GUIStyle button = new GUIStyle();
		public GUIStyle textField = new GUIStyle();
	}

	public class GUI
	{
		public static Color color { get; set; } = Color.white;

		public static Color backgroundColor { get; set; } = Color.white;

		public static Color contentColor { get; set; } = Color.white;

		public static bool enabled { get; set; } = true;

		public static bool changed { get; set; }

		public static int depth { get; set; }

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static GUISkin skin { get; set; }

		public static void Label(Rect position, string text)
		{
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
		}

		public static void Label(Rect position, GUIContent content)
		{
		}

		public static void Label(Rect position, GUIContent content, GUIStyle style)
		{
		}

		public static void Box(Rect position, string text)
		{
		}

		public static void Box(Rect position, GUIContent content, GUIStyle style)
		{
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}

		public static bool Button(Rect position, string text)
		{
			return false;
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return false;
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			return value;
		}

		public static string TextField(Rect position, string text)
		{
			return text;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			return value;
		}
	}

	public class GUILayoutOption
	{
	}

	public class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options)
		{
		}

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
		{
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return false;
		}

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			return value;
		}

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			return text;
		}

		public static void Space(float pixels)
		{
		}

		public static void FlexibleSpace()
		{
		}

		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
		}

		public static void EndHorizontal()
		{
		}

		public static void BeginVertical(params GUILayoutOption[] options)
		{
		}

		public static void EndVertical()
		{
		}

		public static void BeginArea(Rect screenRect)
		{
		}

		public static void EndArea()
		{
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			return scrollPosition;
		}

		public static void EndScrollView()
		{
		}

		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption();
		}

		public static GUILayoutOption Height(float height)
		{
			return new GUILayoutOption();
		}
	}

	public class GUIUtility
	{
		public static int hotControl { get; set; }

		public static int keyboardControl { get; set; }

		public static string systemCopyBuffer { get; set; } = "";

		public static Vector2 GUIToScreenPoint(Vector2 guiPoint)
		{
			return guiPoint;
		}

		public static Vector2 ScreenToGUIPoint(Vector2 screenPoint)
		{
			return screenPoint;
		}
	}
}
