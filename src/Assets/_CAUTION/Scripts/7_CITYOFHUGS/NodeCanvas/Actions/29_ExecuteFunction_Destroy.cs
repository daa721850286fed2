/*
 * Calls DestroyObject on the agent's Destroy component and immediately reports success.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;

[Category("AntiScriptos")]
public class ExecuteFunction_Destroy_DestroyObject : ActionTask<Destroy>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.DestroyObject();
		

		EndAction();
	}
}
