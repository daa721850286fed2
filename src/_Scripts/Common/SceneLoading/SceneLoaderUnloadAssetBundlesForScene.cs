/*
 * Tells AsyncLoader that the bundle for the scene configuration is no longer required, skipping
 * empty names, and finishes after one frame.
 */
using System.Collections;
using UnityEngine;

public class SceneLoaderUnloadAssetBundlesForScene : SceneLoader.SceneLoaderTask
{
	public EScenes Scene;
	public int ConfigurationIndex;

	public override IEnumerator RunTask()
	{
		string assetBundleName = MonoBehaviourSingleton<ScenesInfo>.instance.GetSceneBundleName(Scene, ConfigurationIndex);

		if(!string.IsNullOrEmpty(assetBundleName))
		{
			MonoBehaviourSingleton<AsyncLoader>.instance.RemoveRequiredAssetBundle(assetBundleName);
		}

		yield return null;
	}
}
