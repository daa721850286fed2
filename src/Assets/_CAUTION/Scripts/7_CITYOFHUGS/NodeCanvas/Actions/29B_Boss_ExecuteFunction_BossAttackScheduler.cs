/*
 * Scheduler actions: one installs an attack pattern sequence taken from the blackboard, and the
 * other interrupts whatever is running and puts the boss controller into the Idle state.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;
using NodeCanvas.BehaviourTrees;

[Category("Boss")]
[Name("Boss Scheduler : Set Sequence")]
public class ExecuteFunction_BossAttackScheduler_SetSequence : ActionTask<BossAttackScheduler>
{
	[BlackboardOnly]
	public BBParameter<BossAttackPatternSequence> sequence;

	protected override string info => $"{base.info} : {sequence}";

	protected override void OnExecute()
	{
		base.OnExecute();

		agent.SetSequence(sequence.value);

		EndAction();
	}
}

[Category("Boss")]
[Name("Boss Scheduler : Interrupt Sequence")]
public class ExecuteFunction_BossAttackScheduler_InterruptSequence : ActionTask<BossAttackScheduler>
{
	public BBParameter<bool> ClearAllItems = true;

	protected override void OnExecute()
	{
		base.OnExecute();

		// Bound items are cleared before Stop is called. With the flag off they stay in place, but
		// the scheduler still stops and goes Idle.
		if(ClearAllItems.value)
		{
			agent.EnemyController.ClearBoundItems();
		}
		agent.Stop();
		agent.EnemyController.SetState(BossController.States.Idle, -1f);


		EndAction();
	}
}
