// Replacement of ProCamera2D: EditorPrefsX and PrefsData, the stored gizmo colours of the camera's editor tools.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public static class EditorPrefsX
	{
		static readonly Dictionary<string, Color> s_Colors = new Dictionary<string, Color>();

		public static Color GetColor(string key, Color defaultValue)
		{
			Color color;
			return s_Colors.TryGetValue(key, out color) ? color : defaultValue;
		}
	}

	public static class PrefsData
	{
		public const string BoundariesTriggerColorKey = "ProCamera2D_BoundariesTriggerColor";
		public static readonly Color BoundariesTriggerColorValue = new Color(0.8f, 0.2f, 0.2f, 1f);
	}
}
