/*
 * Graph action that calls PrepareToTurn once on the agent's MiniminionDirectionalController and
 * ends straight away without waiting for any result.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_MiniminionDirectionalController_PrepareToTurn : ActionTask<MiniminionDirectionalController>
{
	public ExecuteFunction_MiniminionDirectionalController_PrepareToTurn()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.PrepareToTurn();
		EndAction();
	}
}
