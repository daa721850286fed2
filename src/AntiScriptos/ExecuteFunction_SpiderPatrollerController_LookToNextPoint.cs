/*
 * Graph action that calls LookToNextPoint once on the agent's SpiderPatrollerController and ends
 * successfully without waiting.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_SpiderPatrollerController_LookToNextPoint : ActionTask<SpiderPatrollerController>
{
	public ExecuteFunction_SpiderPatrollerController_LookToNextPoint()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.LookToNextPoint();
		EndAction();
	}
}
