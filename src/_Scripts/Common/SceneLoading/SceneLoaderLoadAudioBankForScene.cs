/*
 * Queues one AsyncLoader load task for each audio bank the setup data lists for Scene. It finishes
 * after a single frame without waiting for the banks.
 */
using System.Collections;

public class SceneLoaderLoadAudioBanksForScene : SceneLoader.SceneLoaderTask
{
	public EScenes Scene;

	private readonly AudioBankSetupData mAudioBankSetupData;

	public SceneLoaderLoadAudioBanksForScene(AudioBankSetupData audioBankSetupData)
	{
		mAudioBankSetupData = audioBankSetupData;
	}

	public override IEnumerator RunTask()
	{
		AK.Wwise.Bank[] banks = mAudioBankSetupData.GetBanksForScene(Scene);
		for(int i = 0; i < banks.Length; i++)
		{
			AsyncLoaderAudioBankTask task = new AsyncLoaderAudioBankTask(banks[i]);
			MonoBehaviourSingleton<AsyncLoader>.instance.AddLoadTask(task);
		}
		yield return null;
	}
}
