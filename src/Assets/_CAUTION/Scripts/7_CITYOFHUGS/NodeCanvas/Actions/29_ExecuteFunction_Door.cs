/*
 * Three door actions that call Activate, Deactivate or OnEnterDoor on the agent's Door and finish
 * in the same tick. A graph can use them to trigger the door's own entry handling as well as
 * switch it on and off.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;

[Category("AntiScriptos")]
public class ExecuteFunction_Door_Activate : ActionTask<Door>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.Activate();
		

		EndAction();
	}
}

[Category("AntiScriptos")]
public class ExecuteFunction_Door_Deactivate : ActionTask<Door>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.Deactivate();
		

		EndAction();
	}
}

[Category("AntiScriptos")]
public class ExecuteFunction_Door_OnEnterDoor : ActionTask<Door>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.OnEnterDoor();
		

		EndAction();
	}
}
