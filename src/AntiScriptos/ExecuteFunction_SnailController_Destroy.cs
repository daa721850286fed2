/*
 * Graph action that calls Destroy on the agent's SnailController and ends successfully in the same
 * execution.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_SnailController_Destroy : ActionTask<SnailController>
{
	public ExecuteFunction_SnailController_Destroy()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.Destroy();
		EndAction();
	}
}
