/*
 * Graph action that calls Move only when the agent's State is Stopped; in any other state it skips
 * the call but still ends successfully.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_MiniminionDirectionalController_Move : ActionTask<MiniminionDirectionalController>
{
	public ExecuteFunction_MiniminionDirectionalController_Move()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		if (agent.State == MiniminionDirectionalController.MovementStateEnum.Stopped)
		{
			agent.Move();
		}
		EndAction();
	}
}
