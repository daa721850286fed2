/*
 * Calls RestorePosition on the ChaserController and ends with success in the same tick.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;

[Category("AntiScriptos")]
public class ExecuteFunction_ChaserController_RestorePosition : ActionTask<ChaserController>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.RestorePosition();

		EndAction();
	}
}
