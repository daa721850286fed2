/*
 * Graph action that passes a landing position to the agent's CalculateJumpDuration and stores the
 * float it returns in a blackboard variable. It pairs naturally with the GetLandingPosition
 * action's output, then ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("AntiScriptos")]
public class ExecuteFunction_SpiderAimerController_CalculateJumpDuration : ActionTask<SpiderAimerController>
{
	public BBParameter<Vector3> landingPosValue = new BBParameter<Vector3>();

	[BlackboardOnly]
	public BBParameter<float> returnValue = new BBParameter<float>();

	public ExecuteFunction_SpiderAimerController_CalculateJumpDuration()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		returnValue.value = agent.CalculateJumpDuration(landingPosValue.value);
		EndAction();
	}
}
