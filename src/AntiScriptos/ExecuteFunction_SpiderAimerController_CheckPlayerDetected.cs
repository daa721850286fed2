/*
 * Graph action that stores the bool from the agent's CheckPlayerDetected in a blackboard variable
 * for later nodes to branch on, then ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_SpiderAimerController_CheckPlayerDetected : ActionTask<SpiderAimerController>
{
	[BlackboardOnly]
	public BBParameter<bool> returnValue = new BBParameter<bool>();

	public ExecuteFunction_SpiderAimerController_CheckPlayerDetected()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		returnValue.value = agent.CheckPlayerDetected();
		EndAction();
	}
}
