/*
 * Graph action that calls GetInitialDirectionX on the agent's MiniminionDirectionalController,
 * writes the float into a blackboard variable, and ends successfully at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_MiniminionDirectionalController_GetInitialDirectionX : ActionTask<MiniminionDirectionalController>
{
	[BlackboardOnly]
	public BBParameter<float> returnValue = new BBParameter<float>();

	public ExecuteFunction_MiniminionDirectionalController_GetInitialDirectionX()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		returnValue.value = agent.GetInitialDirectionX();
		EndAction();
	}
}
