/*
 * Four pickup actions, each forwarding one call to the BasePickup on the agent: turning collection
 * off or on, setting gravity, or spawning it as a reward. Each ends with success in the tick it
 * starts.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;

[Category("AntiScriptos")]
public class ExecuteFunction_BasePickup_DisableCollect : ActionTask<BasePickup>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.DisableCollect();

		EndAction();
	}
}

[Category("AntiScriptos")]
public class ExecuteFunction_BasePickup_EnableCollect : ActionTask<BasePickup>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.EnableCollect();


		EndAction();
	}
}

[Category("AntiScriptos")]
public class ExecuteFunction_BasePickup_EnableGravity : ActionTask<BasePickup>
{
	/// <summary>
	/// Passed as the on/off flag to EnableGravity; an unbound parameter gives false.
	/// </summary>
	public BBParameter<bool> enableGravityValue = new BBParameter<bool>();

	protected override void OnExecute()
	{
		base.OnExecute();

		agent.EnableGravity(enableGravityValue.value);


		EndAction();
	}

}

[Category("AntiScriptos")]
public class ExecuteFunction_BasePickup_SpawnAsReward : ActionTask<BasePickup>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.SpawnAsReward();


		EndAction();
	}
}
