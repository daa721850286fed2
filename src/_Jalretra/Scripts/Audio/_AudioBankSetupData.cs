/*
 * Asset mapping scenes to the Wwise banks they need. Both lookups return the banks of the first
 * matching entry, or a shared empty array when nothing matches, so a miss never yields null.
 */
using AK.Wwise;
using UnityEngine;

[CreateAssetMenu(fileName = "AudioBankSetupData", menuName = "Audio/AudioBankSetupData")]
public class AudioBankSetupData : ScriptableObject
{
	[System.Serializable]
	public class SceneBankData
	{
		public EScenes Scene;

		public Bank[] Banks;
	}

	public SceneBankData[] SceneBankDataList;

	public Bank[] GetBanksForScene(EScenes scene)
	{
		for (int i = 0; i < SceneBankDataList.Length; ++i)
		{
			if (SceneBankDataList[i].Scene == scene)
			{
				return SceneBankDataList[i].Banks;
			}
		}
		return EmptyBanks;
	}

	public Bank[] GetBanksForScene(string sceneName)
	{
		// Matches by string hash code against each entry's scene name, which is looked up from
		// ScenesInfo.
		int hash = sceneName.GetHashCode();

		for (int i = 0; i < SceneBankDataList.Length; ++i)
		{
			string name = ScenesInfo.instance.GetSceneName(SceneBankDataList[i].Scene);
			if (name.GetHashCode() == hash)
			{
				return SceneBankDataList[i].Banks;
			}
		}
		return EmptyBanks;
	}

	private static readonly Bank[] EmptyBanks = new Bank[0];
}
