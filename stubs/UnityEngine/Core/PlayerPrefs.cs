// Stand-in of the Unity engine: PlayerPrefs, key-value preferences kept for the running process.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

		public static void SetInt(string key, int value)
		{
			s_Values[key] = value;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return s_Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void DeleteKey(string key)
		{
			s_Values.Remove(key);
		}

		public static void Save()
		{
		}
	}
}
