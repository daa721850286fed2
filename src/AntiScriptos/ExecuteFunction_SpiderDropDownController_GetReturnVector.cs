/*
 * Graph action that stores the Vector3 from the agent's GetReturnVector in a blackboard variable
 * so later nodes can use it, then ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("AntiScriptos")]
public class ExecuteFunction_SpiderDropDownController_GetReturnVector : ActionTask<SpiderDropDownController>
{
	[BlackboardOnly]
	public BBParameter<Vector3> returnValue = new BBParameter<Vector3>();

	public ExecuteFunction_SpiderDropDownController_GetReturnVector()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		returnValue.value = agent.GetReturnVector();
		EndAction();
	}
}
