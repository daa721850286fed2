/*
 * Graph action that calls StartCharge once on the agent's MiniminionDirectionalController and ends
 * successfully in the same execution.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_MiniminionDirectionalController_StartCharge : ActionTask<MiniminionDirectionalController>
{
	public ExecuteFunction_MiniminionDirectionalController_StartCharge()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.StartCharge();
		EndAction();
	}
}
