/*
 * Calls Animate(true) on the HUD silhouette controller when one exists, then polls each frame
 * until FadeOutEnd arrives. Without the controller it returns at once.
 */
using System.Collections;

public class SceneLoaderFadeOutTask : SceneLoader.SceneLoaderTask
{
	private bool mIsFadeOutComplete;

	public override IEnumerator RunTask()
	{
		if(DestroyableMonoBehaviourSingleton<HudSilhouetteController>.exists)
		{
			mIsFadeOutComplete = false;

			DestroyableMonoBehaviourSingleton<HudSilhouetteController>.instance.Animate(true);
			EventDispatcher<FadeOutEnd>.Subscribe(OnFadeOutEnd);

			while(!mIsFadeOutComplete)
			{
				yield return null;
			}

			EventDispatcher<FadeOutEnd>.Unsubscribe(OnFadeOutEnd);
		}
	}

	private void OnFadeOutEnd(FadeOutEnd ev)
	{
		mIsFadeOutComplete = true;
	}
}
