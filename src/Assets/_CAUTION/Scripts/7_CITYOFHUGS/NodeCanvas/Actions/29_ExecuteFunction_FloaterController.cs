/*
 * Floater actions that forward ShowCharge, StartChargeDrop or DropCharge to the FloaterController,
 * one call per node, each ending with success at once. The graph decides the order of the calls;
 * these tasks enforce none.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;

[Category("AntiScriptos")]
public class ExecuteFunction_FloaterController_ShowCharge : ActionTask<FloaterController>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.ShowCharge();
		

		EndAction();
	}
}

[Category("AntiScriptos")]
public class ExecuteFunction_FloaterController_StartChargeDrop : ActionTask<FloaterController>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.StartChargeDrop();
		

		EndAction();
	}
}

[Category("AntiScriptos")]
public class ExecuteFunction_FloaterController_DropCharge : ActionTask<FloaterController>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.DropCharge();
		

		EndAction();
	}
}
