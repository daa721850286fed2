/*
 * Asks the savegame manager to update the final boss best score, then ends.
 */
using NodeCanvas.Framework;

public class UpdateFinalBossLevelBestScore : ActionTask
{
	protected override void OnExecute()
	{
		base.OnExecute();
		SavegameManager.instance.UpdateFinalBossLevelBestScore();
		EndAction();
	}
}
