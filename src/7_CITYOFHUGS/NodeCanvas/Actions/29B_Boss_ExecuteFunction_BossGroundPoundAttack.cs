/*
 * Two actions that start or stop the BossGroundPoundAttack on the agent and finish at once with
 * success.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;

[Category("Boss")]
[Name("Boss GroundPound : Start GroundPound Attack")]
public class ExecuteFunction_BossGroundPoundAttack_StartAttack : ActionTask<BossGroundPoundAttack>
{
	/// <summary>
	/// Editor label: the task name followed by the agent description, so a graph shows which attack
	/// component the node targets.
	/// </summary>
	protected override string info => $"{base.info} : {agentInfo}";

	protected override void OnExecute()
	{
		base.OnExecute();

		agent.StartAttack();

		EndAction();
	}
}

[Category("Boss")]
[Name("Boss GroundPound : Stop GroundPound Attack")]
public class ExecuteFunction_BossGroundPoundAttack_StopAttack : ActionTask<BossGroundPoundAttack>
{
	protected override string info => $"{base.info} : {agentInfo}";

	protected override void OnExecute()
	{
		base.OnExecute();

		agent.StopAttack();

		EndAction();
	}
}
