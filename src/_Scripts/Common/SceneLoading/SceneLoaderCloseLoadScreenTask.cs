/*
 * Waits until the load screen raises SceneLoaderLoadScreenFinished and the game is not paused. It
 * then unloads the loading-screen scene, frees unused assets, clears SceneLoader.IsLoadingScene
 * and dispatches SceneLoaderUnloadLoadScreen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoaderCloseLoadScreenTask : SceneLoader.SceneLoaderTask
{
	private bool mLoadScreenTasksFinished;

	public override IEnumerator RunTask()
	{
		EventDispatcher<SceneLoaderLoadScreenFinished>.Subscribe(OnSceneLoaderLoadScreenClosed);

		mLoadScreenTasksFinished = false;
		while(!mLoadScreenTasksFinished)
		{
			yield return null;
		}

		while(Singleton<PauseController>.instance.IsPaused)
		{
			yield return null;
		}

		string loadingScreenName = MonoBehaviourSingleton<ScenesInfo>.instance.GetSceneName(EScenes._LoadingScreen);
		yield return SceneManager.UnloadSceneAsync(loadingScreenName);

		yield return Resources.UnloadUnusedAssets();

		MonoBehaviourSingleton<SceneLoader>.instance.IsLoadingScene = false;

		EventDispatcher<SceneLoaderUnloadLoadScreen>.Dispatch();
		yield return null;
	}

	private void OnSceneLoaderLoadScreenClosed(SceneLoaderLoadScreenFinished ev)
	{
		mLoadScreenTasksFinished = true;
		// Because the handler unsubscribes itself, only the first finished event after RunTask
		// subscribes is counted.
		EventDispatcher<SceneLoaderLoadScreenFinished>.Unsubscribe(OnSceneLoaderLoadScreenClosed);
	}
}
