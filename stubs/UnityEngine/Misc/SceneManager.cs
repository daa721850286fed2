// Stand-in of the Unity engine: SceneManager, loading and unloading scenes as named empty containers.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public enum LocalPhysicsMode { None = 0, Physics2D = 1, Physics3D = 2 }

	public struct LoadSceneParameters
	{
		public LoadSceneMode loadSceneMode;
		public LocalPhysicsMode localPhysicsMode;

		public LoadSceneParameters(LoadSceneMode mode)
		{
			loadSceneMode = mode;
			localPhysicsMode = LocalPhysicsMode.None;
		}

		public LoadSceneParameters(LoadSceneMode mode, LocalPhysicsMode physicsMode)
		{
			loadSceneMode = mode;
			localPhysicsMode = physicsMode;
		}
	}

	public static class SceneManager
	{
		static readonly List<string> s_BuildScenes = new List<string>();

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		public static Action<Scene> sceneContentBuilder;

		public static void SetBuildScenes(params string[] sceneNames)
		{
			s_BuildScenes.Clear();
			foreach (string sceneName in sceneNames)
				s_BuildScenes.Add(ShortName(sceneName));
		}

		public static void AddBuildScene(string sceneName)
		{
			s_BuildScenes.Add(ShortName(sceneName));
		}

		public static IList<string> buildScenes
		{
			get { return s_BuildScenes.AsReadOnly(); }
		}

		public static int sceneCount
		{
			get { return SceneData.loaded.Count; }
		}

		public static int loadedSceneCount
		{
			get { return SceneData.loaded.Count; }
		}

		public static int sceneCountInBuildSettings
		{
			get { return s_BuildScenes.Count; }
		}

		internal static void ResetState()
		{
			sceneLoaded = null;
			sceneUnloaded = null;
			activeSceneChanged = null;
			sceneContentBuilder = null;
		}

		static string ShortName(string sceneName)
		{
			if (sceneName == null)
				return null;
			if (sceneName.EndsWith(".unity", StringComparison.OrdinalIgnoreCase) || sceneName.IndexOf('/') >= 0)
				return Path.GetFileNameWithoutExtension(sceneName);
			return sceneName;
		}

		internal static int BuildIndexOf(string sceneName)
		{
			string shortName = ShortName(sceneName);
			for (int i = 0; i < s_BuildScenes.Count; i++)
			{
				if (string.Equals(s_BuildScenes[i], shortName, StringComparison.OrdinalIgnoreCase))
					return i;
			}
			return -1;
		}

		internal static string BuildNameOf(int buildIndex)
		{
			return buildIndex >= 0 && buildIndex < s_BuildScenes.Count ? s_BuildScenes[buildIndex] : null;
		}

		static bool CanLoad(string sceneName)
		{
			if (string.IsNullOrEmpty(sceneName))
				return false;
			if (s_BuildScenes.Count == 0 || BuildIndexOf(sceneName) >= 0)
				return true;
			return AssetBundle.ContainsLoadedScene(ShortName(sceneName));
		}

		static string ResolveName(string sceneName)
		{
			int index = BuildIndexOf(sceneName);
			return index >= 0 ? s_BuildScenes[index] : ShortName(sceneName);
		}

		public static Scene GetActiveScene()
		{
			return new Scene(SceneData.active);
		}

		public static bool SetActiveScene(Scene scene)
		{
			if (scene.m_Data == null || !scene.m_Data.isLoaded || !SceneData.loaded.Contains(scene.m_Data))
			{
				Debug.LogError("SceneManager.SetActiveScene failed; scene '" + scene.name + "' is not loaded and therefore cannot be set active");
				return false;
			}
			ChangeActive(scene.m_Data);
			return true;
		}

		static void ChangeActive(SceneData scene)
		{
			SceneData previous = SceneData.active;
			if (previous == scene)
				return;
			SceneData.active = scene;
			if (activeSceneChanged != null)
				activeSceneChanged(new Scene(previous), new Scene(scene));
		}

		public static Scene GetSceneByName(string name)
		{
			if (string.IsNullOrEmpty(name))
				return default(Scene);
			string shortName = ShortName(name);
			foreach (SceneData s in SceneData.loaded)
			{
				if (string.Equals(s.name, shortName, StringComparison.OrdinalIgnoreCase) || string.Equals(s.path, name, StringComparison.OrdinalIgnoreCase))
					return new Scene(s);
			}
			return default(Scene);
		}

		public static Scene GetSceneByPath(string scenePath)
		{
			return GetSceneByName(scenePath);
		}

		public static Scene GetSceneByBuildIndex(int buildIndex)
		{
			string sceneName = BuildNameOf(buildIndex);
			return sceneName == null ? default(Scene) : GetSceneByName(sceneName);
		}

		public static Scene GetSceneAt(int index)
		{
			if (index < 0 || index >= SceneData.loaded.Count)
				throw new ArgumentException("The scene index " + index + " is out of range");
			return new Scene(SceneData.loaded[index]);
		}

		public static Scene CreateScene(string sceneName)
		{
			if (GetSceneByName(sceneName).IsValid())
				throw new ArgumentException("A scene named '" + sceneName + "' already exists");
			SceneData scene = new SceneData(sceneName, BuildIndexOf(sceneName)) { isLoaded = true };
			SceneData.loaded.Add(scene);
			return new Scene(scene);
		}

		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (!CanLoad(sceneName))
			{
				ReportNotInBuild(sceneName);
				return;
			}
			Load(ResolveName(sceneName), mode);
		}

		public static Scene LoadScene(string sceneName, LoadSceneParameters parameters)
		{
			if (!CanLoad(sceneName))
			{
				ReportNotInBuild(sceneName);
				return default(Scene);
			}
			return new Scene(Load(ResolveName(sceneName), parameters.loadSceneMode));
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			LoadScene(sceneBuildIndex, LoadSceneMode.Single);
		}

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			string sceneName = BuildNameOf(sceneBuildIndex);
			if (sceneName == null)
			{
				ReportBadIndex(sceneBuildIndex);
				return;
			}
			Load(sceneName, mode);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return LoadSceneAsync(sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			if (!CanLoad(sceneName))
			{
				ReportNotInBuild(sceneName);
				return null;
			}
			return StartLoad(ResolveName(sceneName), mode);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneParameters parameters)
		{
			return LoadSceneAsync(sceneName, parameters.loadSceneMode);
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
		{
			string sceneName = BuildNameOf(sceneBuildIndex);
			if (sceneName == null)
			{
				ReportBadIndex(sceneBuildIndex);
				return null;
			}
			return StartLoad(sceneName, mode);
		}

		static void ReportNotInBuild(string sceneName)
		{
			Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
		}

		static void ReportBadIndex(int buildIndex)
		{
			Debug.LogError("Cannot load scene: Invalid scene with build index " + buildIndex + ": the build settings hold " + s_BuildScenes.Count + " scenes.");
		}

		static AsyncOperation StartLoad(string sceneName, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			op.m_Sequential = true;
			op.m_FramesToLoad = 2;
			op.m_OnFinish = () => Load(sceneName, mode);
			op.Start();
			return op;
		}

		static SceneData Load(string sceneName, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (SceneData s in SceneData.loaded.ToArray())
					Unload(s, false);
			}
			SceneData scene = new SceneData(sceneName, BuildIndexOf(sceneName));
			SceneData.loaded.Add(scene);
			if (sceneContentBuilder != null)
			{
				SceneData previous = SceneData.active;
				SceneData.active = scene;
				try
				{
					sceneContentBuilder(new Scene(scene));
				}
				finally
				{
					SceneData.active = previous;
				}
			}
			scene.isLoaded = true;
			if (mode == LoadSceneMode.Single || SceneData.active == null || !SceneData.loaded.Contains(SceneData.active))
			{
				Time.levelLoadTime = Time.time;
				ChangeActive(scene);
			}
			Debug.Log("Scene '" + sceneName + "' loaded (" + mode + ")");
			if (sceneLoaded != null)
				sceneLoaded(new Scene(scene), mode);
			return scene;
		}

		static void Unload(SceneData scene, bool pickNewActive)
		{
			if (!SceneData.loaded.Contains(scene))
				return;
			foreach (GameObject root in scene.roots.ToArray())
			{
				if (root)
					Object.DestroyImmediate(root);
			}
			scene.roots.Clear();
			scene.isLoaded = false;
			SceneData.loaded.Remove(scene);
			if (pickNewActive && SceneData.active == scene && SceneData.loaded.Count > 0)
				ChangeActive(SceneData.loaded[0]);
			Debug.Log("Scene '" + scene.name + "' unloaded");
			if (sceneUnloaded != null)
				sceneUnloaded(new Scene(scene));
		}

		static bool CheckUnload(SceneData scene)
		{
			if (scene == null || !SceneData.loaded.Contains(scene))
			{
				Debug.LogError("Scene to unload is invalid");
				return false;
			}
			if (SceneData.loaded.Count == 1)
			{
				Debug.LogError("Unloading the last loaded scene is not supported");
				return false;
			}
			return true;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			return UnloadSceneAsync(GetSceneByName(sceneName));
		}

		public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
		{
			return UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));
		}

		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			SceneData data = scene.m_Data;
			if (!CheckUnload(data))
				return null;
			AsyncOperation op = new AsyncOperation();
			op.m_Sequential = true;
			op.m_FramesToLoad = 1;
			op.m_OnFinish = () =>
			{
				if (SceneData.loaded.Contains(data) && SceneData.loaded.Count > 1)
					Unload(data, true);
			};
			op.Start();
			return op;
		}

		public static bool UnloadScene(string sceneName)
		{
			return UnloadScene(GetSceneByName(sceneName));
		}

		public static bool UnloadScene(int sceneBuildIndex)
		{
			return UnloadScene(GetSceneByBuildIndex(sceneBuildIndex));
		}

		public static bool UnloadScene(Scene scene)
		{
			if (!CheckUnload(scene.m_Data))
				return false;
			Unload(scene.m_Data, true);
			return true;
		}

		public static void MoveGameObjectToScene(GameObject go, Scene scene)
		{
			if (go == null)
				throw new ArgumentException("The GameObject is null");
			if (scene.m_Data == null || !scene.m_Data.isLoaded)
				throw new ArgumentException("The scene is invalid or not loaded");
			if (go.transform.parent != null)
				throw new ArgumentException("Gameobject is not a root in a scene");
			go.MoveToScene(scene.m_Data);
		}

		public static void MergeScenes(Scene sourceScene, Scene destinationScene)
		{
			if (sourceScene.m_Data == null || destinationScene.m_Data == null || sourceScene == destinationScene)
				throw new ArgumentException("Both scenes must be valid and different");
			foreach (GameObject root in sourceScene.m_Data.roots.ToArray())
				root.MoveToScene(destinationScene.m_Data);
			if (SceneData.active == sourceScene.m_Data)
				ChangeActive(destinationScene.m_Data);
			sourceScene.m_Data.isLoaded = false;
			SceneData.loaded.Remove(sourceScene.m_Data);
		}
	}

	public static class SceneUtility
	{
		public static int GetBuildIndexByScenePath(string scenePath)
		{
			return SceneManager.BuildIndexOf(scenePath);
		}

		public static string GetScenePathByBuildIndex(int buildIndex)
		{
			string sceneName = SceneManager.BuildNameOf(buildIndex);
			return sceneName == null ? "" : "Assets/Scenes/" + sceneName + ".unity";
		}
	}
}
