/*
 * Samples the BossThrowAttack's direction to its target, stores it in a blackboard-only variable,
 * and then ends with success.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;

[Category("Boss")]
[Name("Boss : Get Throw Direction To Target")]
public class ExecuteFunction_BossThrowAttack_GetDirectionToTarget : ActionTask<BossThrowAttack>
{
	[BlackboardOnly]
	public BBParameter<Vector3> saveAs = new BBParameter<Vector3>();

	protected override void OnExecute()
	{
		base.OnExecute();

		saveAs.value = agent.GetDirectionToTarget();

		EndAction();
	}
}
