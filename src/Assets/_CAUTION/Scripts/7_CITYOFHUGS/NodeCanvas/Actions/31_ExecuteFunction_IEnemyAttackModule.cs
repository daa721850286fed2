/*
 * Start and stop actions that take an IEnemyAttackModule from a parameter instead of using the
 * graph agent, so one node type can drive any attack module stored in the blackboard.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;

[Category("AntiScriptos")]
[Name("Enemy Attack : Start Attack")]
public class ExecuteFunction_IEnemyAttackModule_StartAttack : ActionTask
{
	/// <summary>
	/// The task calls through this value, so it has to hold a module by the time the node executes.
	/// </summary>
	public BBParameter<IEnemyAttackModule> attack;

	protected override void OnExecute()
	{
		base.OnExecute();

		attack.value.StartAttack();

		EndAction();
	}
}

[Category("AntiScriptos")]
[Name("Enemy Attack : Stop Attack")]
public class ExecuteFunction_IEnemyAttackModule_StopAttack : ActionTask
{
	public BBParameter<IEnemyAttackModule> attack;

	protected override string info => $"{base.info} : {agentInfo}";

	protected override void OnExecute()
	{
		base.OnExecute();

		attack.value.StopAttack();

		EndAction();
	}
}
