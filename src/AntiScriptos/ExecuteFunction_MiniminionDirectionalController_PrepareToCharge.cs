/*
 * Graph action that calls PrepareToCharge once on the agent's MiniminionDirectionalController and
 * ends straight away without waiting for any result.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_MiniminionDirectionalController_PrepareToCharge : ActionTask<MiniminionDirectionalController>
{
	public ExecuteFunction_MiniminionDirectionalController_PrepareToCharge()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.PrepareToCharge();
		EndAction();
	}
}
