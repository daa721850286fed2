/*
 * Two throw actions for BossThrowAttack that normalize the supplied direction before handing it
 * over. The first also resets the controller's look-at to its default before throwing.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;

[Category("Boss")]
[Name("Boss : Throw With Direction")]
public class ExecuteFunction_BossThrowAttack_ThrowWithDirection : ActionTask<BossThrowAttack>
{
	public BBParameter<Vector3> direction = new BBParameter<Vector3>();

	protected override void OnExecute()
	{
		base.OnExecute();

		agent.EnemyController.LookAt.SetDefault();
		// Normalizing keeps only the heading: (3, 0, 4) becomes (0.6, 0, 0.8), while a zero vector
		// stays zero.
		agent.ThrowWithDirection(direction.value.normalized);

		EndAction();
	}
}

[Category("Boss")]
[Name("Boss : Throw With Direction (Rigidbody)")]
public class ExecuteFunction_BossThrownAttack_ThrowRigidbodyWithDirection : ActionTask<BossThrowAttack>
{
	public BBParameter<Vector3> direction = new BBParameter<Vector3>();

	protected override void OnExecute()
	{
		base.OnExecute();

		agent.ThrowRigidbodyWithDirection(direction.value.normalized);

		EndAction();
	}
}
