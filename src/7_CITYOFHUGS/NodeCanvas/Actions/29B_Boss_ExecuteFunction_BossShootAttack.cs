/*
 * Actions for the BossShootAttack: one samples the direction to its target into a parameter, and
 * the other starts the attack. Both end immediately.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;

[Category("Boss")]
[Name("Boss : Get Shoot Direction To Target")]
public class ExecuteFunction_BossShootAttack_GetDirectionToTarget : ActionTask<BossShootAttack>
{
	public BBParameter<Vector3> directionValue;

	protected override string info => $"{base.info} : {directionValue}";

	protected override void OnExecute()
	{
		base.OnExecute();

		// Stored through the parameter, so a bound blackboard variable receives it; the value is a
		// snapshot taken on this tick.
		directionValue.value = agent.GetDirectionToTarget();

		EndAction();
	}
}

[Category("Boss")]
[Name("Boss Shoot : Start Attack")]
public class ExecuteFunction_BossShootAttack_StartAttack : ActionTask<BossShootAttack>
{
	protected override string info => $"{base.info} : {agentInfo}";

	protected override void OnExecute()
	{
		base.OnExecute();

		agent.StartAttack();

		EndAction();
	}
}
