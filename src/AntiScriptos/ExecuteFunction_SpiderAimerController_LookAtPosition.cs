/*
 * Graph action that passes a position read from its parameter to the agent's LookAtPosition,
 * calling it once per run rather than every frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("AntiScriptos")]
public class ExecuteFunction_SpiderAimerController_LookAtPosition : ActionTask<SpiderAimerController>
{
	public BBParameter<Vector3> positionValue = new BBParameter<Vector3>();

	public ExecuteFunction_SpiderAimerController_LookAtPosition()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.LookAtPosition(positionValue.value);
		EndAction();
	}
}
