using System.Collections;
using UnityEngine.SceneManagement;

public class SceneLoaderLoadCommonSceneTask : SceneLoaderLoadTaskBase
{
	/// <summary>
	/// Loads like a normal scene but sets no active scene, dispatching the common scenes event
	/// instead.
	/// </summary>
	public override IEnumerator RunTask()
	{
		yield return MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(Load());

		// For Common scenes, we need to disable load callbacks, otherwise everything
		// will fall over with the two sets of scene being loaded
		if(DestroyableMonoBehaviourSingleton<MultiSceneLoader>.exists)
		{
			DestroyableMonoBehaviourSingleton<MultiSceneLoader>.instance.enabled = false;
		}

		EventDispatcher<SceneLoaderFinishedLoadingCommonScenesEvent>.Dispatch();
	}
}
