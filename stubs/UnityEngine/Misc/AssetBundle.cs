// Stand-in of the Unity engine: AssetBundle and its requests, bundles held in memory and "loaded" from paths registered by the host or a test.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		static readonly Dictionary<string, AssetBundle> s_Files = new Dictionary<string, AssetBundle>(StringComparer.OrdinalIgnoreCase);
		static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();

		readonly List<KeyValuePair<string, Object>> m_Assets = new List<KeyValuePair<string, Object>>();
		readonly List<string> m_ScenePaths = new List<string>();

		public AssetBundle()
		{
		}

		public AssetBundle(string name)
		{
			this.name = name;
		}

		public bool isStreamedSceneAssetBundle
		{
			get { return m_ScenePaths.Count > 0; }
		}

		public void AddAsset(string assetName, Object asset)
		{
			m_Assets.Add(new KeyValuePair<string, Object>(assetName, asset));
		}

		public void AddScene(string scenePath)
		{
			m_ScenePaths.Add(scenePath);
		}

		public static void RegisterFile(string path, AssetBundle bundle)
		{
			s_Files[Normalise(path)] = bundle;
		}

		internal static void ResetState()
		{
			s_Files.Clear();
			s_Loaded.Clear();
		}

		static string Normalise(string path)
		{
			return (path ?? "").Replace('\\', '/');
		}

		internal static bool ContainsLoadedScene(string sceneName)
		{
			foreach (AssetBundle bundle in s_Loaded)
			{
				foreach (string scenePath in bundle.m_ScenePaths)
				{
					if (string.Equals(Path.GetFileNameWithoutExtension(scenePath), sceneName, StringComparison.OrdinalIgnoreCase))
						return true;
				}
			}
			return false;
		}

		static AssetBundle Open(string path)
		{
			AssetBundle bundle;
			if (!s_Files.TryGetValue(Normalise(path), out bundle) && !s_Files.TryGetValue(Path.GetFileName(Normalise(path)), out bundle) && !TryGetInFolder(Normalise(path), out bundle))
			{
				Debug.LogError("Unable to open archive file: " + path);
				return null;
			}
			if (s_Loaded.Contains(bundle))
			{
				Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
				return null;
			}
			s_Loaded.Add(bundle);
			return bundle;
		}

		// A bundle named with its folder ("tonics/bighead") under the bundles' directory.
		static bool TryGetInFolder(string path, out AssetBundle bundle)
		{
			foreach (KeyValuePair<string, AssetBundle> file in s_Files)
			{
				if (path.EndsWith("/" + file.Key, StringComparison.OrdinalIgnoreCase))
				{
					bundle = file.Value;
					return true;
				}
			}
			bundle = null;
			return false;
		}

		public static AssetBundle LoadFromFile(string path)
		{
			return Open(path);
		}

		public static AssetBundle LoadFromFile(string path, uint crc)
		{
			return Open(path);
		}

		public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
		{
			return Open(path);
		}

		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			AssetBundleCreateRequest request = new AssetBundleCreateRequest();
			request.m_OnFinish = () => request.m_Bundle = Open(path);
			request.Start();
			return request;
		}

		public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc)
		{
			return LoadFromFileAsync(path);
		}

		public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc, ulong offset)
		{
			return LoadFromFileAsync(path);
		}

		public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles()
		{
			return s_Loaded.ToArray();
		}

		public static void UnloadAllAssetBundles(bool unloadAllObjects)
		{
			foreach (AssetBundle bundle in s_Loaded.ToArray())
				bundle.Unload(unloadAllObjects);
		}

		static bool NameMatches(string stored, string wanted)
		{
			if (string.Equals(stored, wanted, StringComparison.OrdinalIgnoreCase))
				return true;
			string file = Path.GetFileName(stored);
			return string.Equals(file, wanted, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileNameWithoutExtension(stored), wanted, StringComparison.OrdinalIgnoreCase);
		}

		public bool Contains(string name)
		{
			foreach (KeyValuePair<string, Object> pair in m_Assets)
			{
				if (NameMatches(pair.Key, name))
					return true;
			}
			return false;
		}

		public string[] GetAllAssetNames()
		{
			List<string> names = new List<string>();
			foreach (KeyValuePair<string, Object> pair in m_Assets)
				names.Add(pair.Key.ToLowerInvariant());
			return names.ToArray();
		}

		public string[] GetAllScenePaths()
		{
			return m_ScenePaths.ToArray();
		}

		public Object LoadAsset(string name)
		{
			return LoadAsset(name, typeof(Object));
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return (T)LoadAsset(name, typeof(T));
		}

		public Object LoadAsset(string name, Type type)
		{
			if (name == null)
				throw new NullReferenceException("The input asset name cannot be null.");
			if (name.Length == 0)
				throw new ArgumentException("The input asset name cannot be empty.");
			foreach (KeyValuePair<string, Object> pair in m_Assets)
			{
				if (!NameMatches(pair.Key, name))
					continue;
				Object found = Resources.Match(pair.Value, type);
				if (found != null)
					return found;
			}
			return null;
		}

		public Object[] LoadAllAssets()
		{
			return LoadAllAssets(typeof(Object));
		}

		public T[] LoadAllAssets<T>() where T : Object
		{
			List<T> result = new List<T>();
			foreach (Object o in LoadAllAssets(typeof(T)))
				result.Add((T)o);
			return result.ToArray();
		}

		public Object[] LoadAllAssets(Type type)
		{
			List<Object> result = new List<Object>();
			foreach (KeyValuePair<string, Object> pair in m_Assets)
			{
				Object found = Resources.Match(pair.Value, type);
				if (found != null)
					result.Add(found);
			}
			return result.ToArray();
		}

		public AssetBundleRequest LoadAssetAsync(string name)
		{
			return LoadAssetAsync(name, typeof(Object));
		}

		public AssetBundleRequest LoadAssetAsync<T>(string name)
		{
			return LoadAssetAsync(name, typeof(T));
		}

		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			AssetBundleRequest request = new AssetBundleRequest();
			request.m_OnFinish = () =>
			{
				Object asset = LoadAsset(name, type);
				request.m_Asset = asset;
				request.m_AllAssets = asset == null ? new Object[0] : new[] { asset };
			};
			request.Start();
			return request;
		}

		public AssetBundleRequest LoadAllAssetsAsync()
		{
			return LoadAllAssetsAsync(typeof(Object));
		}

		public AssetBundleRequest LoadAllAssetsAsync<T>()
		{
			return LoadAllAssetsAsync(typeof(T));
		}

		public AssetBundleRequest LoadAllAssetsAsync(Type type)
		{
			AssetBundleRequest request = new AssetBundleRequest();
			request.m_OnFinish = () =>
			{
				request.m_AllAssets = LoadAllAssets(type);
				request.m_Asset = request.m_AllAssets.Length > 0 ? request.m_AllAssets[0] : null;
			};
			request.Start();
			return request;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			s_Loaded.Remove(this);
			if (!unloadAllLoadedObjects)
				return;
			foreach (KeyValuePair<string, Object> pair in m_Assets)
			{
				if (pair.Value && !(pair.Value is GameObject && ((GameObject)pair.Value).scene.isLoaded))
					DestroyImmediate(pair.Value);
			}
		}
	}

	public class AssetBundleRequest : ResourceRequest
	{
		internal Object[] m_AllAssets = new Object[0];

		public Object[] allAssets
		{
			get { return m_AllAssets; }
		}
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundle m_Bundle;

		public AssetBundle assetBundle
		{
			get { return m_Bundle; }
		}
	}

	public class AssetBundleManifest : Object
	{
		readonly Dictionary<string, string[]> m_Dependencies = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

		public void AddAssetBundle(string assetBundleName, params string[] directDependencies)
		{
			m_Dependencies[assetBundleName] = directDependencies ?? new string[0];
		}

		public string[] GetAllAssetBundles()
		{
			return new List<string>(m_Dependencies.Keys).ToArray();
		}

		public string[] GetDirectDependencies(string assetBundleName)
		{
			string[] deps;
			return m_Dependencies.TryGetValue(assetBundleName, out deps) ? (string[])deps.Clone() : new string[0];
		}

		public string[] GetAllDependencies(string assetBundleName)
		{
			List<string> result = new List<string>();
			Collect(assetBundleName, result);
			return result.ToArray();
		}

		void Collect(string assetBundleName, List<string> result)
		{
			foreach (string dep in GetDirectDependencies(assetBundleName))
			{
				if (result.Contains(dep) || string.Equals(dep, assetBundleName, StringComparison.OrdinalIgnoreCase))
					continue;
				result.Add(dep);
				Collect(dep, result);
			}
		}
	}
}
