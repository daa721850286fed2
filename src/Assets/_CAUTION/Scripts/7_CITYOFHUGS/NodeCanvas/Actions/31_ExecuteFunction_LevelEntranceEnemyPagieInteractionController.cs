/*
 * Calls SetPlayerJumpIntoLevelPath on the agent's LevelEntranceEnemyPagieInteractionController and
 * ends with success in the same tick.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;

[Category("AntiScriptos")]
public class ExecuteFunction_LevelEntranceEnemyPagieInteractionController_SetPlayerJumpIntoLevelPath : ActionTask<LevelEntranceEnemyPagieInteractionController>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.SetPlayerJumpIntoLevelPath();


		EndAction();
	}
}
