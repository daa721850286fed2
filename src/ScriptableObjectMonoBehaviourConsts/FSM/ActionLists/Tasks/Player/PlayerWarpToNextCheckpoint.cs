/*
 * Asks the player's checkpoint tracker to skip to the next checkpoint, optionally saves whether
 * that succeeded, then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Player Warp To Next Checkpoint")]
[Category ("Scriptos/Player")]
public class PlayerWarpToNextCheckpoint : PlayerActionTask 
{
	[BlackboardOnly]
	public BBParameter<bool> SuccessSaveAs;

	protected override void OnExecute()
	{
		base.OnExecute();

		bool success = mPlayerLogic.MyPlayerCheckpointTracker.SkipToNextCheckpoint();

		// If the parameter is left unlinked, the result is dropped.
		if(!SuccessSaveAs.isNone)
		{
			SuccessSaveAs.value = success;
		}

		EndAction();
	}
}
