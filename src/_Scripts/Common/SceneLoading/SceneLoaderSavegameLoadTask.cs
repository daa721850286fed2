/*
 * Waits on SavegameManager.LoadSlot for Slot as one step of a task list.
 */
using System.Collections;

public class SceneLoaderSavegameLoadTask : SceneLoader.SceneLoaderTask
{
	public int Slot;

	public override IEnumerator RunTask()
	{
		yield return MonoBehaviourSingleton<SavegameManager>.instance.LoadSlot(Slot);
	}
}
