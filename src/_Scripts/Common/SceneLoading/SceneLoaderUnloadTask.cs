/*
 * Unloads a list of loaded scenes by name in two passes. The first pass dispatches
 * SceneLoaderUnloadingSceneEvent and deactivates every root object of each scene. The second
 * dispatches the begin event, unloads the scenes one at a time, frees unused assets and dispatches
 * the finished event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoaderUnloadTask : SceneLoader.SceneLoaderTask
{
	public List<string> Scenes;
	private readonly List<GameObject> mRootObjects = new List<GameObject>();
	private readonly SceneLoaderUnloadingSceneEvent mSceneLoaderUnloadingSceneEvent = new SceneLoaderUnloadingSceneEvent();

	public override IEnumerator RunTask()
	{
		for(int i = 0; i < Scenes.Count; ++i)
		{
			string sceneAndConfiguration = Scenes[i];
			Scene currentScene = SceneManager.GetSceneByName(sceneAndConfiguration);

			// pass a reference to the scene as scene might be unloaded before we remove the bundles below
			mSceneLoaderUnloadingSceneEvent.Scene = SceneManager.GetSceneByName(Scenes[i]);
			EventDispatcher<SceneLoaderUnloadingSceneEvent>.Dispatch(mSceneLoaderUnloadingSceneEvent);

			// Tell persistent root objects to deactivate
			currentScene.GetRootGameObjects(mRootObjects);
			for(int z = 0; z < mRootObjects.Count; ++z)
			{
				GameObject currentObject = mRootObjects[z];
				currentObject.SetActive(false);
			}
		}

		EventDispatcher<SceneLoaderBeginUnloadingEvent>.Dispatch();
		for(int i = 0; i < Scenes.Count; ++i)
		{
			string sceneToUnload = Scenes[i];
			// Each unload is awaited before the next one starts.
			yield return SceneManager.UnloadSceneAsync(sceneToUnload);
		}

		yield return Resources.UnloadUnusedAssets();
		EventDispatcher<SceneLoaderFinishedUnloadingEvent>.Dispatch();

		yield return null;
	}
}
