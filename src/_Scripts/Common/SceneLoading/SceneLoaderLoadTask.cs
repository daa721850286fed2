/*
 * Load() is the shared loading sequence for scene tasks. It queues bundles and audio banks and
 * waits for AsyncLoader to go idle. It then loads the scene from its bundle or directly,
 * optionally holding activation behind SceneActivationCheck, and finally waits for
 * MultiSceneLoader and MonoManager initialisation. SceneLoaderLoadTask runs Load() on
 * CoroutineHelper, makes the loaded scene active and dispatches the set-active and
 * finished-loading events.
 */
using System;
using System.Collections;
using AssetBundles;
using ParadoxNotion.Services;
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class SceneLoaderLoadTaskBase : SceneLoader.SceneLoaderTask
{
	public EScenes Scene;
	public int ConfigurationIndex;
	public bool LoadBundles;
	public bool LoadAudioBanks;
	public AudioBankSetupData AudioBankSetupData;
	public LoadSceneMode LoadMode = LoadSceneMode.Additive;
	public Func<bool> SceneActivationCheck;
	public DevBool LogTask = (DevBool)false;

	protected IEnumerator Load()
	{
		// GetSceneBundleName lowercases the scene name, so this is empty only when the scene is
		// missing from the lookup table.
		string assetBundleName = MonoBehaviourSingleton<ScenesInfo>.instance.GetSceneBundleName(Scene, ConfigurationIndex);

		// Registration depends on LoadBundles, but the choice of load path below depends only on
		// whether the name is empty.
		if(LoadBundles && !string.IsNullOrEmpty(assetBundleName))
		{
			MonoBehaviourSingleton<AsyncLoader>.instance.AddRequiredAssetBundle(assetBundleName);
		}

		// UnityEngine.Object's bool conversion treats an unassigned or destroyed asset as false.
		if(LoadAudioBanks && AudioBankSetupData)
		{
			AK.Wwise.Bank[] banks = AudioBankSetupData.GetBanksForScene(Scene);
			for(int i = 0; i < banks.Length; i++)
			{
				AsyncLoaderAudioBankTask task = new AsyncLoaderAudioBankTask(banks[i]);
				MonoBehaviourSingleton<AsyncLoader>.instance.AddLoadTask(task);
			}
		}

		while(MonoBehaviourSingleton<AsyncLoader>.instance.IsLoading)
		{
			yield return null;
		}

		string sceneName = MonoBehaviourSingleton<ScenesInfo>.instance.GetSceneName(Scene, ConfigurationIndex);

		if(!string.IsNullOrEmpty(assetBundleName))
		{
			// Passes true for additive mode and hands SceneActivationCheck to the bundle loader.
			yield return AssetBundleManager.LoadLevelAsync(assetBundleName, sceneName, LoadMode == LoadSceneMode.Additive, SceneActivationCheck);
		}
		else
		{
			AsyncOperation sceneLoadingOperation = SceneManager.LoadSceneAsync(sceneName,
																									 LoadMode);

			// Lock until some condition is met
			if(SceneActivationCheck != null)
			{
				// While activation is held, the operation stops short of activating the scene, and
				// the loop polls the check once per frame.
				sceneLoadingOperation.allowSceneActivation = false;
				while(!SceneActivationCheck())
				{
					yield return null;
				}

				sceneLoadingOperation.allowSceneActivation = true;
			}

			yield return sceneLoadingOperation;
		}

		if(DestroyableMonoBehaviourSingleton<MultiSceneLoader>.exists)
		{
			// Wait for it to be finish loading all our additive scenes before we unload, otherwise everything breaks
			while(!DestroyableMonoBehaviourSingleton<MultiSceneLoader>.instance.HasFinishedLoading)
			{
				// just render loading screens and wait for loading to finish
				yield return null;
			}
		}

		// if we load in single mode, unload unused assets
		if(LoadMode == LoadSceneMode.Single)
		{
			yield return Resources.UnloadUnusedAssets();
		}

		while(MonoManager.current.IsInitialising)
		{
			yield return null;
		}
	}
}

public class SceneLoaderLoadTask : SceneLoaderLoadTaskBase
{
	/// <summary>
	/// One event object is reused for every dispatch from this task.
	/// </summary>
	private readonly SceneLoaderFinishedSetActiveSceneEvent mSceneLoaderFinishedSetActiveSceneEvent = new SceneLoaderFinishedSetActiveSceneEvent();

    public override IEnumerator RunTask()
	{
		// Load runs on CoroutineHelper rather than on SceneLoader, and this task waits for it to
		// finish.
		yield return MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(Load());

		// Setup the activeScene
		EventDispatcher<SceneLoaderBeginSetActiveSceneEvent>.Dispatch();
		string sceneName = MonoBehaviourSingleton<ScenesInfo>.instance.GetSceneName(Scene, ConfigurationIndex);
		// Uses the same configuration-specific name that Load loaded.
		SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneName));
		mSceneLoaderFinishedSetActiveSceneEvent.Scene = Scene;
		EventDispatcher<SceneLoaderFinishedSetActiveSceneEvent>.Dispatch(mSceneLoaderFinishedSetActiveSceneEvent);

		// One frame passes between the set-active event and the finished-loading event.
		yield return null;
		EventDispatcher<SceneLoaderFinishedLoadingEvent>.Dispatch();
	}
}
