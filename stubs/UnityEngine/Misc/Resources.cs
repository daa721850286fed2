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

		public static Object[] LoadAll(string path)
		{
			return LoadAll(path, typeof(Object));
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> result = new List<T>();
			foreach (Object o in LoadAll(path, typeof(T)))
				result.Add((T)o);
			return result.ToArray();
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string key = Normalise(path);
			List<Object> result = new List<Object>();
			foreach (KeyValuePair<string, Object> pair in s_Assets)
			{
				bool inFolder = key.Length == 0 || string.Equals(pair.Key, key, StringComparison.OrdinalIgnoreCase) || pair.Key.StartsWith(key + "/", StringComparison.OrdinalIgnoreCase);
				if (!inFolder)
					continue;
				Object found = Match(pair.Value, systemTypeInstance);
				if (found != null)
					result.Add(found);
			}
			return result.ToArray();
		}

		public static ResourceRequest LoadAsync(string path)
		{
			return LoadAsync(path, typeof(Object));
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return LoadAsync(path, typeof(T));
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest request = new ResourceRequest();
			request.m_OnFinish = () => request.m_Asset = Load(path, type);
			request.Start();
			return request;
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

		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			List<T> result = new List<T>();
			foreach (Object o in FindObjectsOfTypeAll(typeof(T)))
				result.Add((T)o);
			return result.ToArray();
		}

		public static T GetBuiltinResource<T>(string path) where T : Object
		{
			return Load<T>(path);
		}
	}
}
