/*
 * Graph action that calls PopShell once on the agent's SnailController and ends successfully in
 * the same execution.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_SnailController_PopShell : ActionTask<SnailController>
{
	public ExecuteFunction_SnailController_PopShell()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.PopShell();
		EndAction();
	}
}
