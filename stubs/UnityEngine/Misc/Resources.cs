// Stand-in of the Unity engine: Resources, assets looked up by path in an in-memory registry filled by the host or a test.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly List<KeyValuePair<string, Object>> s_Assets = new List<KeyValuePair<string, Object>>();

		static string Normalise(string path)
		{
			path = (path ?? "").Replace('\\', '/').Trim('/');
			int dot = path.LastIndexOf('.');
			if (dot > path.LastIndexOf('/'))
				path = path.Substring(0, dot);
			return path;
		}

		public static void Register(string path, Object asset)
		{
			s_Assets.Add(new KeyValuePair<string, Object>(Normalise(path), asset));
		}

		public static void Unregister(string path)
		{
			string key = Normalise(path);
			s_Assets.RemoveAll(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase));
		}

		internal static void ResetState()
		{
			s_Assets.Clear();
		}

		internal static Object Match(Object asset, Type type)
		{
			if (asset == null)
				return null;
			if (type == null || type.IsInstanceOfType(asset))
				return asset;
			GameObject go = asset as GameObject;
			if (go != null && (typeof(Component).IsAssignableFrom(type) || type.IsInterface))
				return go.GetComponent(type);
			return null;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = Normalise(path);
			foreach (KeyValuePair<string, Object> pair in s_Assets)
			{
				if (string.Equals(pair.Key, key, StringComparison.OrdinalIgnoreCase))
				{
					Object found = Match(pair.Value, systemTypeInstance);
					if (found != null)
						return found;
				}
			}
			return null;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			if (assetToUnload is GameObject || assetToUnload is Component)
				throw new ArgumentException("Unload Assets may only be used on individual assets and can not be used on GameObject's / Components / AssetBundles or GameManagers");
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.Start();
			return op;
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> result = new List<Object>(Engine.FindObjects(type, true));
			foreach (KeyValuePair<string, Object> pair in s_Assets)
			{
				if (pair.Value && type.IsInstanceOfType(pair.Value) && !result.Contains(pair.Value))
					result.Add(pair.Value);
			}
			return result.ToArray();
		}
	}
}
