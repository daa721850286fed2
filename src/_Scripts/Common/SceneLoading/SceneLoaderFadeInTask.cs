/*
 * When a HudSilhouetteController exists, forces a garbage collection, starts its fade-in and waits
 * for FadeInEnd. Without the controller it finishes at once.
 */
using System.Collections;

public class SceneLoaderFadeInTask : SceneLoader.SceneLoaderTask
{
	private bool mIsFadeInComplete;

	public override IEnumerator RunTask()
	{
		if(DestroyableMonoBehaviourSingleton<HudSilhouetteController>.exists)
		{
			// Reset on each run so a flag left true by an earlier run doesn't skip the wait.
			mIsFadeInComplete = false;

			DestroyableMonoBehaviourSingleton<GarbageCollectionManager>.instance.Collect();
			DestroyableMonoBehaviourSingleton<HudSilhouetteController>.instance.Animate(false);
			EventDispatcher<FadeInEnd>.Subscribe(OnFadeInEnd);

			while(!mIsFadeInComplete)
			{
				yield return null;
			}

			EventDispatcher<FadeInEnd>.Unsubscribe(OnFadeInEnd);
		}
	}

	private void OnFadeInEnd(FadeInEnd ev)
	{
		mIsFadeInComplete = true;
	}
}
