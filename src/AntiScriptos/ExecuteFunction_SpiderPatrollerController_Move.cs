/*
 * Graph action that calls Move on the agent's SpiderPatrollerController without any state check
 * and ends successfully at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_SpiderPatrollerController_Move : ActionTask<SpiderPatrollerController>
{
	public ExecuteFunction_SpiderPatrollerController_Move()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.Move();
		EndAction();
	}
}
