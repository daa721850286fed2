// Stand-in of the Unity engine: Input, the legacy input state, filled by the host as a device would and read by the game.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }

		public Vector2 position { get; set; }

		public Vector2 deltaPosition { get; set; }

		public TouchPhase phase { get; set; }

		public int tapCount { get; set; }
	}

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

		public static bool touchSupported
		{
			get { return false; }
		}

		public static int touchCount
		{
			get { return 0; }
		}

		public static Touch GetTouch(int index)
		{
			return new Touch();
		}

		public static bool anyKey
		{
			get { return s_Keys.Count > 0 || s_Buttons.Count > 0; }
		}

		public static bool anyKeyDown
		{
			get
			{
				foreach (KeyCode k in s_Keys)
				{
					if (!s_PreviousKeys.Contains(k))
						return true;
				}
				foreach (string b in s_Buttons)
				{
					if (!s_PreviousButtons.Contains(b))
						return true;
				}
				return false;
			}
		}

		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed)
				s_Keys.Add(key);
			else
				s_Keys.Remove(key);
		}

		public static void SetButton(string buttonName, bool pressed)
		{
			if (pressed)
				s_Buttons.Add(buttonName);
			else
				s_Buttons.Remove(buttonName);
		}

		public static void SetAxis(string axisName, float value)
		{
			s_Axes[axisName] = Mathf.Clamp(value, -1f, 1f);
		}

		public static void SetMouseButton(int button, bool pressed)
		{
			SetKey(KeyCode.Mouse0 + button, pressed);
		}

		public static bool GetKey(KeyCode key)
		{
			return s_Keys.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_Keys.Contains(key) && !s_PreviousKeys.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return !s_Keys.Contains(key) && s_PreviousKeys.Contains(key);
		}

		static KeyCode ParseKey(string name)
		{
			switch (name)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "enter": case "return": return KeyCode.Return;
				case "escape": return KeyCode.Escape;
				case "space": return KeyCode.Space;
				case "left shift": return KeyCode.LeftShift;
				case "right shift": return KeyCode.RightShift;
				case "left ctrl": return KeyCode.LeftControl;
				case "right ctrl": return KeyCode.RightControl;
				case "tab": return KeyCode.Tab;
				case "backspace": return KeyCode.Backspace;
			}
			if (name.Length == 1 && char.IsLetter(name[0]))
				return KeyCode.A + (char.ToLowerInvariant(name[0]) - 'a');
			if (name.Length == 1 && char.IsDigit(name[0]))
				return KeyCode.Alpha0 + (name[0] - '0');
			KeyCode parsed;
			return System.Enum.TryParse(name, true, out parsed) ? parsed : KeyCode.None;
		}

		public static bool GetKey(string name)
		{
			return GetKey(ParseKey(name));
		}

		public static bool GetKeyDown(string name)
		{
			return GetKeyDown(ParseKey(name));
		}

		public static bool GetKeyUp(string name)
		{
			return GetKeyUp(ParseKey(name));
		}

		public static bool GetButton(string buttonName)
		{
			return s_Buttons.Contains(buttonName);
		}

		public static bool GetButtonDown(string buttonName)
		{
			return s_Buttons.Contains(buttonName) && !s_PreviousButtons.Contains(buttonName);
		}

		public static bool GetButtonUp(string buttonName)
		{
			return !s_Buttons.Contains(buttonName) && s_PreviousButtons.Contains(buttonName);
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

		public static bool GetMouseButton(int button)
		{
			return GetKey(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return GetKeyUp(KeyCode.Mouse0 + button);
		}

		public static string[] GetJoystickNames()
		{
			return new string[0];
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
