/*
 * Graph action that stores the Vector3 from the agent's GetLandingPosition in a blackboard
 * variable, ready to feed into CalculateJumpDuration, then ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("AntiScriptos")]
public class ExecuteFunction_SpiderAimerController_GetLandingPosition : ActionTask<SpiderAimerController>
{
	[BlackboardOnly]
	public BBParameter<Vector3> returnValue = new BBParameter<Vector3>();

	public ExecuteFunction_SpiderAimerController_GetLandingPosition()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		returnValue.value = agent.GetLandingPosition();
		EndAction();
	}
}
