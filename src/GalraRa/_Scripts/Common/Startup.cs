/*
 * Runs as a coroutine Start. On the first launch it puts a windowed game into fullscreen at the
 * current screen resolution and saves that choice. It then polls each frame until AsyncLoader can
 * load asset bundles, and dispatches StartupCompletedEvent.
 */
using System.Collections;
using UnityEngine;

public class Startup : MonoBehaviour
{
	private IEnumerator Start()
	{
		// A missing key reads as 1, so the block runs once, and the flag is cleared before
		// anything else.
		int firstLaunch = PlayerPrefs.GetInt(ProfileBase.PrefFirstLaunch, 1);
		if(firstLaunch != 0)
		{
			PlayerPrefs.SetInt(ProfileBase.PrefFirstLaunch, 0);
			if(!Screen.fullScreen)
			{
				Resolution res = Screen.currentResolution;
				PlayerPrefs.SetInt(ProfileBase.PrefFullscreen, 1);
				PlayerPrefs.SetInt(ProfileBase.PrefResolutionWidth, res.width);
				PlayerPrefs.SetInt(ProfileBase.PrefResolutionHeight, res.height);
				MonoBehaviourSingleton<ApplicationSettings>.instance.SetResolution(res.width, res.height, true);
			}
		}

		while(!MonoBehaviourSingleton<AsyncLoader>.instance.IsReadyToLoadAssetBundles)
		{
			yield return null;
		}

		EventDispatcher<StartupCompletedEvent>.Dispatch();
		yield return null;
	}
}

public class StartupCompletedEvent : EventParams
{
}
