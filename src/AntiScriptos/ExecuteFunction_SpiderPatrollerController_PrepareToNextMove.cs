/*
 * Graph action that calls PrepareToNextMove once on the agent's SpiderPatrollerController and ends
 * successfully without waiting.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_SpiderPatrollerController_PrepareToNextMove : ActionTask<SpiderPatrollerController>
{
	public ExecuteFunction_SpiderPatrollerController_PrepareToNextMove()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.PrepareToNextMove();
		EndAction();
	}
}
