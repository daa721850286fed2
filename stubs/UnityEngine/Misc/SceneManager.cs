// Stand-in of the Unity engine: SceneManager, loading and unloading scenes as named empty containers.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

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

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			if (!CanLoad(sceneName))
			{
				ReportNotInBuild(sceneName);
				return null;
			}
			return StartLoad(ResolveName(sceneName), mode);
		}

		static void ReportNotInBuild(string sceneName)
		{
			Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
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
	}
}
