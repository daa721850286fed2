/*
 * Graph action that calls Stop on the agent's SpiderPatrollerController and ends successfully in
 * the same execution.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_SpiderPatrollerController_Stop : ActionTask<SpiderPatrollerController>
{
	public ExecuteFunction_SpiderPatrollerController_Stop()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.Stop();
		EndAction();
	}
}
