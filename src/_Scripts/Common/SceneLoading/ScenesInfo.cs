/*
 * Maps EScenes values to scene and bundle names. It hashes the enum's name and scans the SceneData
 * lookup table in order.
 */
using UnityEngine;

public class ScenesInfo : MonoBehaviourSingleton<ScenesInfo>
{
	public SceneData ScenesData;

	public string GetSceneName(EScenes eScene, int configuration = 0)
	{
		int hashID = eScene.ToString().GetHashCode();

		for(int i = 0; i < ScenesData.LookupTable.Length; ++i)
		{
			SceneInfo sceneInfo = ScenesData.LookupTable[i];
			if(sceneInfo.HashID == hashID)
			{
				// Configurations 0 and 1 give the base name. For example, configuration 2 on a
				// scene with Configurations 3 gives Name_Config2.
				return sceneInfo.Configurations > 1 && configuration > 1 ?
					string.Format("{0}_Config{1}", sceneInfo.SceneName, configuration) :
					sceneInfo.SceneName;
			}
		}

		// An unmatched scene gives an empty string, and so an empty bundle name.
		return string.Empty;
	}

	public string GetSceneBundleName(EScenes eScene, int configuration = 0)
	{
		string sceneName = GetSceneName(eScene, configuration);
		return sceneName.ToLowerInvariant();
	}
}
