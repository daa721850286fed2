// Replacement of the AssetBundle manager (AssetBundles): loads bundles the build registered, with their dependencies, over the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
	public class LoadedAssetBundle
	{
		public AssetBundle m_AssetBundle;
		public int m_ReferencedCount;

		public LoadedAssetBundle(AssetBundle assetBundle)
		{
			m_AssetBundle = assetBundle;
			m_ReferencedCount = 1;
		}
	}

	public static class Utility
	{
		public const string AssetBundlesOutputPath = "AssetBundles";

		public static string GetPlatformName()
		{
			switch (Application.platform)
			{
				case RuntimePlatform.OSXPlayer:
				case RuntimePlatform.OSXEditor:
					return "OSX";
				case RuntimePlatform.LinuxPlayer:
				case RuntimePlatform.LinuxEditor:
					return "Linux";
				case RuntimePlatform.IPhonePlayer:
					return "iOS";
				case RuntimePlatform.Android:
					return "Android";
				case RuntimePlatform.PS4:
					return "PS4";
				case RuntimePlatform.XboxOne:
					return "XboxOne";
				case RuntimePlatform.Switch:
					return "Switch";
				default:
					return "Windows";
			}
		}
	}

	public class AssetBundleManager : MonoBehaviour
	{
		public const string ManifestAssetName = "AssetBundleManifest";

		static readonly Dictionary<string, LoadedAssetBundle> s_Loaded = new Dictionary<string, LoadedAssetBundle>();
		static readonly Dictionary<string, AssetBundleCreateRequest> s_Loading = new Dictionary<string, AssetBundleCreateRequest>();
		static readonly Dictionary<string, int> s_LoadingRefs = new Dictionary<string, int>();
		static readonly Dictionary<string, string> s_Errors = new Dictionary<string, string>();
		static readonly Dictionary<string, string[]> s_Dependencies = new Dictionary<string, string[]>();
		static readonly List<AssetBundleLoadOperation> s_InProgress = new List<AssetBundleLoadOperation>();
		static AssetBundleManifest s_BuildManifest = new AssetBundleManifest();
		static AssetBundle s_BuildManifestBundle;
		static AssetBundleManager s_Instance;

		public static string BaseDownloadingURL { get; set; }

		public static AssetBundleManifest AssetBundleManifestObject { get; set; }

		public static void RegisterBuiltBundle(string assetBundleName, AssetBundle bundle, params string[] dependencies)
		{
			if (bundle.name == null || bundle.name == "")
				bundle.name = assetBundleName;
			AssetBundle.RegisterFile(assetBundleName, bundle);
			s_BuildManifest.AddAssetBundle(assetBundleName, dependencies);
			RegisterBuildManifest();
		}

		static void RegisterBuildManifest()
		{
			if (s_BuildManifestBundle == null)
			{
				s_BuildManifestBundle = new AssetBundle(Utility.GetPlatformName());
				s_BuildManifestBundle.AddAsset(ManifestAssetName, s_BuildManifest);
			}
			AssetBundle.RegisterFile(Utility.GetPlatformName(), s_BuildManifestBundle);
		}

		public static void SetSourceAssetBundleDirectory(string relativePath)
		{
			BaseDownloadingURL = Application.streamingAssetsPath + relativePath;
		}

		static void EnsureInstance()
		{
			if (s_Instance != null)
				return;
			GameObject go = new GameObject("AssetBundleManager");
			DontDestroyOnLoad(go);
			s_Instance = go.AddComponent<AssetBundleManager>();
		}

		public static AssetBundleLoadManifestOperation Initialize()
		{
			return Initialize(Utility.GetPlatformName());
		}

		public static AssetBundleLoadManifestOperation Initialize(string manifestAssetBundleName)
		{
			EnsureInstance();
			if (BaseDownloadingURL == null)
				SetSourceAssetBundleDirectory("/" + Utility.AssetBundlesOutputPath + "/" + Utility.GetPlatformName() + "/");
			if (manifestAssetBundleName == Utility.GetPlatformName())
				RegisterBuildManifest();
			LoadAssetBundle(manifestAssetBundleName, true);
			AssetBundleLoadManifestOperation operation = new AssetBundleLoadManifestOperation(manifestAssetBundleName, ManifestAssetName, typeof(AssetBundleManifest));
			s_InProgress.Add(operation);
			return operation;
		}

		public static string[] GetAssetBundleDependencies(string assetBundleName)
		{
			if (AssetBundleManifestObject == null)
				return new string[0];
			return AssetBundleManifestObject.GetAllDependencies(assetBundleName);
		}

		public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
		{
			if (s_Errors.TryGetValue(assetBundleName, out error))
				return null;
			LoadedAssetBundle bundle;
			if (!s_Loaded.TryGetValue(assetBundleName, out bundle))
				return null;
			string[] dependencies;
			if (!s_Dependencies.TryGetValue(assetBundleName, out dependencies))
				return bundle;
			foreach (string dependency in dependencies)
			{
				if (s_Errors.TryGetValue(dependency, out error))
					return bundle;
				if (!s_Loaded.ContainsKey(dependency))
					return null;
			}
			return bundle;
		}

		public static bool IsAssetBundleLoaded(string assetBundleName)
		{
			string error;
			return GetLoadedAssetBundle(assetBundleName, out error) != null;
		}

		public static void LoadAssetBundle(string assetBundleName)
		{
			LoadAssetBundle(assetBundleName, false);
		}

		public static void LoadAssetBundle(string assetBundleName, bool isLoadingAssetBundleManifest)
		{
			EnsureInstance();
			if (!isLoadingAssetBundleManifest && AssetBundleManifestObject == null)
			{
				Debug.LogError("Please initialize AssetBundleManifest by calling AssetBundleManager.Initialize()");
				return;
			}
			bool alreadyRequested = LoadAssetBundleInternal(assetBundleName);
			if (!alreadyRequested && !isLoadingAssetBundleManifest)
				LoadDependencies(assetBundleName);
		}

		static bool LoadAssetBundleInternal(string assetBundleName)
		{
			LoadedAssetBundle bundle;
			if (s_Loaded.TryGetValue(assetBundleName, out bundle))
			{
				bundle.m_ReferencedCount++;
				return true;
			}
			if (s_Loading.ContainsKey(assetBundleName))
			{
				s_LoadingRefs[assetBundleName]++;
				return true;
			}
			s_Errors.Remove(assetBundleName);
			AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(BaseDownloadingURL + assetBundleName);
			s_Loading[assetBundleName] = request;
			s_LoadingRefs[assetBundleName] = 1;
			return false;
		}

		static void LoadDependencies(string assetBundleName)
		{
			string[] dependencies = AssetBundleManifestObject.GetAllDependencies(assetBundleName);
			if (dependencies.Length == 0)
				return;
			s_Dependencies[assetBundleName] = dependencies;
			foreach (string dependency in dependencies)
				LoadAssetBundleInternal(dependency);
		}

		public static void UnloadAssetBundle(string assetBundleName)
		{
			UnloadAssetBundleInternal(assetBundleName);
			string[] dependencies;
			if (!s_Dependencies.TryGetValue(assetBundleName, out dependencies))
				return;
			foreach (string dependency in dependencies)
				UnloadAssetBundleInternal(dependency);
			s_Dependencies.Remove(assetBundleName);
		}

		static void UnloadAssetBundleInternal(string assetBundleName)
		{
			int refs;
			if (s_LoadingRefs.TryGetValue(assetBundleName, out refs))
			{
				s_LoadingRefs[assetBundleName] = refs - 1;
				return;
			}
			LoadedAssetBundle bundle;
			if (!s_Loaded.TryGetValue(assetBundleName, out bundle))
				return;
			if (--bundle.m_ReferencedCount > 0)
				return;
			bundle.m_AssetBundle.Unload(false);
			s_Loaded.Remove(assetBundleName);
		}

		public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
		{
			LoadAssetBundle(assetBundleName);
			AssetBundleLoadAssetOperation operation = new AssetBundleLoadAssetOperationFull(assetBundleName, assetName, type);
			s_InProgress.Add(operation);
			return operation;
		}

		public static AssetBundleLoadOperation LoadLevelAsync(string assetBundleName, string levelName, bool isAdditive, Func<bool> activationCheck)
		{
			LoadAssetBundle(assetBundleName);
			AssetBundleLoadOperation operation = new AssetBundleLoadLevelOperation(assetBundleName, levelName, isAdditive, activationCheck);
			s_InProgress.Add(operation);
			return operation;
		}

		void Update()
		{
			foreach (KeyValuePair<string, AssetBundleCreateRequest> pair in new List<KeyValuePair<string, AssetBundleCreateRequest>>(s_Loading))
			{
				if (!pair.Value.isDone)
					continue;
				int refs = s_LoadingRefs[pair.Key];
				s_Loading.Remove(pair.Key);
				s_LoadingRefs.Remove(pair.Key);
				AssetBundle bundle = pair.Value.assetBundle;
				if (bundle == null)
					s_Errors[pair.Key] = string.Format("{0} is not a valid asset bundle.", pair.Key);
				else if (refs <= 0)
					bundle.Unload(false);
				else
					s_Loaded[pair.Key] = new LoadedAssetBundle(bundle) { m_ReferencedCount = refs };
			}
			foreach (AssetBundleLoadOperation operation in s_InProgress.ToArray())
			{
				if (!operation.Update())
					s_InProgress.Remove(operation);
			}
		}

		void OnDestroy()
		{
			if (!ReferenceEquals(s_Instance, this))
				return;
			s_Instance = null;
			s_Loaded.Clear();
			s_Loading.Clear();
			s_LoadingRefs.Clear();
			s_Errors.Clear();
			s_Dependencies.Clear();
			s_InProgress.Clear();
			AssetBundleManifestObject = null;
			BaseDownloadingURL = null;
			s_BuildManifest = new AssetBundleManifest();
			s_BuildManifestBundle = null;
		}
	}
}
