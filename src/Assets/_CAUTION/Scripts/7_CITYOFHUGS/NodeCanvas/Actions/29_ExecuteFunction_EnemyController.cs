/*
 * Two actions that call Destroy or Kill on the agent's EnemyController; these are separate calls
 * on the controller, and each task succeeds right after making its call.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;

[Category("AntiScriptos")]
public class ExecuteFunction_EnemyController_Destroy : ActionTask<EnemyController>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.Destroy();
		

		EndAction();
	}
}

[Category("AntiScriptos")]
public class ExecuteFunction_EnemyController_Kill : ActionTask<EnemyController>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.Kill();
		

		EndAction();
	}
}
