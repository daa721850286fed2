/*
 * Makes the loaded scene for Scene active, with one frame's pause before and one after. The begin
 * and finished set-active events bracket the change.
 */
using System.Collections;
using UnityEngine.SceneManagement;

public class SceneLoaderSetActiveSceneTask : SceneLoader.SceneLoaderTask
{
	public EScenes Scene;
	private readonly SceneLoaderFinishedSetActiveSceneEvent mSceneLoaderFinishedSetActiveSceneEvent = new SceneLoaderFinishedSetActiveSceneEvent();

	public override IEnumerator RunTask()
	{
		EventDispatcher<SceneLoaderBeginSetActiveSceneEvent>.Dispatch();
		yield return null;
		// GetSceneName uses its default configuration of 0 here, so configured variants resolve to
		// the base scene name.
		SceneManager.SetActiveScene(SceneManager.GetSceneByName(MonoBehaviourSingleton<ScenesInfo>.instance.GetSceneName(Scene)));
		yield return null;
		mSceneLoaderFinishedSetActiveSceneEvent.Scene = Scene;
		EventDispatcher<SceneLoaderFinishedSetActiveSceneEvent>.Dispatch(mSceneLoaderFinishedSetActiveSceneEvent);
	}
}
