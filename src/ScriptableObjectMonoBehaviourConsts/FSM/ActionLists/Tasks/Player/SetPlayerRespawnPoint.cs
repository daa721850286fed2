/*
 * Sets the player's respawn checkpoint to the given LevelCheckpoint, then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Set Player Respawn Point")]
public class SetPlayerRespawnPoint : PlayerActionTask 
{
	/// <summary>
	/// RequiredField makes NodeCanvas flag the task when no checkpoint is assigned.
	/// </summary>
	[RequiredField]
	public BBParameter<LevelCheckpoint> LevelCheckpoint;

	protected override void OnExecute()
	{
		base.OnExecute();
		PlayerCheckpointTracker playerCheckpointTracker = mPlayerLogic.GetComponent<PlayerCheckpointTracker>();
		playerCheckpointTracker.SetCheckpoint(this.LevelCheckpoint.value);
		EndAction();
	}
}
