/*
 * Four behaviour-tree actions that each make one call on the BossBezierDistributedShootAttack
 * component on the graph agent and then end with success in the same tick. A tree sequence
 * therefore moves straight on; it does not wait for the attack or the projectile changes to play
 * out.
 */
using System;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;

[Category("Boss")]
[Name("Boss Shoot : Start Distributed Attack")]
public class ExecuteFunction_BossBezierDistributedShootAttack_StartAttack : ActionTask<BossBezierDistributedShootAttack>
{
    /// <summary>
    /// Passed unchanged to StartAttack; if it is left unbound it holds the default Vector3, which
    /// is the zero vector.
    /// </summary>
    public BBParameter<Vector3> directionValue = new BBParameter<Vector3>();

    protected override void OnExecute()
    {
        base.OnExecute();

        agent.StartAttack(directionValue.value);

        EndAction();
    }
}

[Category("Boss")]
[Name("Boss Shoot : Stop Distributed Attack")]
public class ExecuteFunction_BossBezierDistributedShootAttack_StopAttack : ActionTask<BossBezierDistributedShootAttack>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.StopAttack();

		EndAction();
	}
}

[Category("Boss")]
[Name("Boss : Disable Random Projectiles")]
public class ExecuteFunction_BossBezierDistributedShootAttack_DisableRandomProjectiles : ActionTask<BossBezierDistributedShootAttack>
{
	/// <summary>
	/// Count handed to DisableRandomProjectiles as it is; an unbound parameter gives 0.
	/// </summary>
	public BBParameter<int> amountValue = new BBParameter<int>();

	protected override void OnExecute()
	{
		base.OnExecute();

		agent.DisableRandomProjectiles(amountValue.value);

		EndAction();
	}
}

[Category("Boss")]
[Name("Boss : Clear Disabled Projectiles")]
public class ExecuteFunction_BossBezierDistributedShootAttack_ClearDisabledProjectiles : ActionTask<BossBezierDistributedShootAttack>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.ReenableAllProjectiles();

		EndAction();
	}
}
