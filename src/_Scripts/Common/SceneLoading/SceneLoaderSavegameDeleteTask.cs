/*
 * Waits on SavegameManager.DeleteSlot for Slot as one step of a task list.
 */
using System.Collections;

public class SceneLoaderSavegameDeleteTask : SceneLoader.SceneLoaderTask
{
	public int Slot;

	public override IEnumerator RunTask()
	{
		yield return MonoBehaviourSingleton<SavegameManager>.instance.DeleteSlot(Slot);
	}
}
