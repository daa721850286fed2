/*
 * Waits on SavegameManager.SaveSlot as a task-list step; no slot is passed.
 */
using System.Collections;

public class SceneLoaderSavegameSaveTask : SceneLoader.SceneLoaderTask
{
	public override IEnumerator RunTask()
	{
		yield return MonoBehaviourSingleton<SavegameManager>.instance.SaveSlot();
	}
}
