/*
 * Loads the loading-screen scene additively through the shared Load sequence and announces it with
 * SceneLoaderLoadScreenLoaded. It then waits for SceneLoaderLoadScreenPreLoadInteractionComplete
 * before marking SceneLoader as loading a scene.
 */
using System.Collections;
using UnityEngine.SceneManagement;

public class SceneLoaderOpenLoadScreenTask : SceneLoaderLoadTaskBase
{
	private bool mLoadScreenPreLoadInteractionComplete;

	/// <summary>
	/// Fixes the scene and the load mode. LoadBundles, LoadAudioBanks and SceneActivationCheck keep
	/// their defaults of false, false and null unless the caller sets them.
	/// </summary>
	public SceneLoaderOpenLoadScreenTask()
	{
		Scene = EScenes._LoadingScreen;
		LoadMode = LoadSceneMode.Additive;
	}

	public override IEnumerator RunTask()
	{
		EventDispatcher<SceneLoaderBeginLoadingEvent>.Dispatch();

		EventDispatcher<SceneLoaderLoadScreenPreLoadInteractionComplete>.Subscribe(OnSceneLoaderLoadScreenPreLoadInteractionComplete);

		yield return MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(Load());
		EventDispatcher<SceneLoaderLoadScreenLoaded>.Dispatch();

		mLoadScreenPreLoadInteractionComplete = false;
		while(!mLoadScreenPreLoadInteractionComplete)
		{
			yield return null;
		}

		EventDispatcher<SceneLoaderLoadScreenPreLoadInteractionComplete>.Unsubscribe(OnSceneLoaderLoadScreenPreLoadInteractionComplete);

		// SceneLoaderCloseLoadScreenTask clears this flag, and SceneLoader.TerminateTasks resets
		// it.
		MonoBehaviourSingleton<SceneLoader>.instance.IsLoadingScene = true;
	}

	private void OnSceneLoaderLoadScreenPreLoadInteractionComplete(SceneLoaderLoadScreenPreLoadInteractionComplete ev)
	{
		mLoadScreenPreLoadInteractionComplete = true;
	}
}
