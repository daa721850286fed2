/*
 * Samples the BossController's direction to its target once and stores it in a blackboard
 * variable, ending in the same tick.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;

[Category("Boss")]
[Name("Boss : Get Direction To Target")]
public class ExecuteFunction_BossController_GetDirectionToTarget : ActionTask<BossController>
{
	[BlackboardOnly]
	public BBParameter<Vector3> saveAs;

	protected override void OnExecute()
	{
		base.OnExecute();

		saveAs.value = agent.GetDirectionToTarget();

		EndAction();
	}
}
