/*
 * Graph action that calls UpdateMovement once per run, not per frame, on the agent's
 * SpiderPatrollerController, then ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_SpiderPatrollerController_UpdateMovement : ActionTask<SpiderPatrollerController>
{
	public ExecuteFunction_SpiderPatrollerController_UpdateMovement()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.UpdateMovement();
		EndAction();
	}
}
