/*
 * At Start the component disables itself. While MultiSceneLoader is still loading, it hides its
 * GameObject and registers it to be reactivated when loading ends.
 */
using UnityEngine;

public class WaitForAllScenesToLoad : MonoBehaviour
{
	private void Start()
	{
		enabled = false;
		if(DestroyableMonoBehaviourSingleton<MultiSceneLoader>.exists)
		{
			MultiSceneLoader sceneLoader = DestroyableMonoBehaviourSingleton<MultiSceneLoader>.instance;
			if(!sceneLoader.HasFinishedLoading)
			{
				sceneLoader.NotifyWaitingForLoad(gameObject);
				gameObject.SetActive(false);
			}
		}
	}
}
