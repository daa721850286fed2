/*
 * DetachedLaylee actions: one calls FlyToPlayer, and the other passes a LayleeFlyBehaviour from a
 * parameter to SetFlyFromRecollectionBehaviour. Both finish immediately.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;

[Category("AntiScriptos")]
public class ExecuteFunction_DetachedLaylee_FlyToPlayer : ActionTask<DetachedLaylee>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.FlyToPlayer();


		EndAction();
	}
}

[Category("AntiScriptos")]
public class ExecuteFunction_DetachedLaylee_SetFlyFromRecollectionBehaviour : ActionTask<DetachedLaylee>
{
	/// <summary>
	/// Forwarded as it is; the parameter can be bound to a blackboard variable so the behaviour is
	/// chosen at runtime.
	/// </summary>
	public BBParameter<LayleeFlyBehaviour> layleeFlyBehaviourValue = new BBParameter<LayleeFlyBehaviour>();

	protected override void OnExecute()
	{
		base.OnExecute();

		agent.SetFlyFromRecollectionBehaviour(layleeFlyBehaviourValue.value);


		EndAction();
	}
}
