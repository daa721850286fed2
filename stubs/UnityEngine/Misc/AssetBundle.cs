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
			if (!s_Files.TryGetValue(Normalise(path), out bundle) && !s_Files.TryGetValue(Path.GetFileName(Normalise(path)), out bundle))
			{
				foreach (KeyValuePair<string, AssetBundle> file in s_Files)
				{
					if (Normalise(path).EndsWith("/" + file.Key, StringComparison.OrdinalIgnoreCase))
						bundle = file.Value;
				}
			}
			if (bundle == null)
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

		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			AssetBundleCreateRequest request = new AssetBundleCreateRequest();
			request.m_OnFinish = () => request.m_Bundle = Open(path);
			request.Start();
			return request;
		}

		static bool NameMatches(string stored, string wanted)
		{
			if (string.Equals(stored, wanted, StringComparison.OrdinalIgnoreCase))
				return true;
			string file = Path.GetFileName(stored);
			return string.Equals(file, wanted, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileNameWithoutExtension(stored), wanted, StringComparison.OrdinalIgnoreCase);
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
