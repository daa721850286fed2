/*
 * Graph action that runs PerformChecks once on the agent's MiniminionDirectionalController and
 * ends straight away, so the graph moves on without waiting.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_MiniminionDirectionalController_PerformChecks : ActionTask<MiniminionDirectionalController>
{
	public ExecuteFunction_MiniminionDirectionalController_PerformChecks()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.PerformChecks();
		EndAction();
	}
}
