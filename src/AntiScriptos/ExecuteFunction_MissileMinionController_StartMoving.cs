/*
 * Graph action that calls StartMoving once on the agent's MissileMinionController and ends
 * successfully in the same execution.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_MissileMinionController_StartMoving : ActionTask<MissileMinionController>
{
	public ExecuteFunction_MissileMinionController_StartMoving()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.StartMoving();
		EndAction();
	}
}
