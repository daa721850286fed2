/*
 * Two actions for the EnemyPagieChallengeLevelCompleteHandler that call SetPlayerLevelCompletePath
 * or SetPlayerLevelFailedPath, one call each, and then end with success, so separate graph
 * branches can pick between them.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;

[Category("AntiScriptos")]
public class ExecuteFunction_EnemyPagieChallengeLevelCompleteHandler_SetPlayerLevelCompletePath : ActionTask<EnemyPagieChallengeLevelCompleteHandler>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.SetPlayerLevelCompletePath();


		EndAction();
	}
}

[Category("AntiScriptos")]
public class ExecuteFunction_EnemyPagieChallengeLevelCompleteHandler_SetPlayerLevelFailedPath : ActionTask<EnemyPagieChallengeLevelCompleteHandler>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.SetPlayerLevelFailedPath();


		EndAction();
	}
}
