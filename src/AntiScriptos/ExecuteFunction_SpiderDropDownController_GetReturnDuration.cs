/*
 * Graph action that stores the float from the agent's GetReturnDuration in a blackboard variable
 * so later nodes can use it, then ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_SpiderDropDownController_GetReturnDuration : ActionTask<SpiderDropDownController>
{
	[BlackboardOnly]
	public BBParameter<float> returnValue = new BBParameter<float>();

	public ExecuteFunction_SpiderDropDownController_GetReturnDuration()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		returnValue.value = agent.GetReturnDuration();
		EndAction();
	}
}
