// Stand-in of the Unity engine: Input, the legacy input state, filled by the host as a device would and read by the game.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_PreviousKeys = new HashSet<KeyCode>();
		static readonly HashSet<string> s_Buttons = new HashSet<string>();
		static readonly HashSet<string> s_PreviousButtons = new HashSet<string>();
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; set; }

		public static Vector2 mouseScrollDelta { get; set; }

		public static string inputString { get; set; } = "";

		public static bool mousePresent { get; set; }

		public static bool GetKeyDown(KeyCode key)
		{
			return s_Keys.Contains(key) && !s_PreviousKeys.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return !s_Keys.Contains(key) && s_PreviousKeys.Contains(key);
		}

		public static bool GetButtonDown(string buttonName)
		{
			return s_Buttons.Contains(buttonName) && !s_PreviousButtons.Contains(buttonName);
		}

		public static float GetAxis(string axisName)
		{
			float value;
			return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static float GetAxisRaw(string axisName)
		{
			float value = GetAxis(axisName);
			return value > 0f ? 1f : value < 0f ? -1f : 0f;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return GetKeyUp(KeyCode.Mouse0 + button);
		}

		public static void ResetInputAxes()
		{
			s_Keys.Clear();
			s_Buttons.Clear();
			s_Axes.Clear();
		}

		internal static void EndFrame()
		{
			s_PreviousKeys.Clear();
			s_PreviousKeys.UnionWith(s_Keys);
			s_PreviousButtons.Clear();
			s_PreviousButtons.UnionWith(s_Buttons);
			mouseScrollDelta = Vector2.zero;
		}

		internal static void Reset()
		{
			ResetInputAxes();
			s_PreviousKeys.Clear();
			s_PreviousButtons.Clear();
			mousePosition = Vector3.zero;
			mouseScrollDelta = Vector2.zero;
			inputString = "";
		}
	}
}
