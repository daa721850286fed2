/*
 * Two ChaserAttackScheduler actions, one calling Attack and one calling MoveToClosestPathEnd;
 * neither waits for what it starts to complete before succeeding.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;

[Category("AntiScriptos")]
public class ExecuteFunction_ChaserAttackScheduler_Attack : ActionTask<ChaserAttackScheduler>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.Attack();

		EndAction();
	}
}

[Category("AntiScriptos")]
public class ExecuteFunction_ChaserAttackScheduler_MoveToClosestPathEnd : ActionTask<ChaserAttackScheduler>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.MoveToClosestPathEnd();

		EndAction();
	}
}
