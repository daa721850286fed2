/*
 * Two actions that switch a BomberController's warnings or its attacks on or off from a boolean
 * parameter, so one node type covers both directions.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;

[Category("AntiScriptos")]
public class ExecuteFunction_BomberController_SetWarningsActive : ActionTask<BomberController>
{
	/// <summary>
	/// Defaults to false, so an unconfigured node switches the warnings off.
	/// </summary>
	public BBParameter<bool> activeValue = new BBParameter<bool>();

	protected override void OnExecute()
	{
		base.OnExecute();

		agent.SetWarningsActive(activeValue.value);

		EndAction();
	}
}

[Category("AntiScriptos")]
public class ExecuteFunction_BomberController_SetAttacksActive : ActionTask<BomberController>
{
	public BBParameter<bool> activeValue = new BBParameter<bool>();

	protected override void OnExecute()
	{
		base.OnExecute();

		agent.SetAttacksActive(activeValue.value);

		EndAction();
	}
}
