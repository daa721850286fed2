/*
 * Graph action that calls Stop on the agent's MiniminionDirectionalController, whatever its state,
 * and ends successfully at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_MiniminionDirectionalController_Stop : ActionTask<MiniminionDirectionalController>
{
	public ExecuteFunction_MiniminionDirectionalController_Stop()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.Stop();
		EndAction();
	}
}
