/*
 * Graph action that calls ReleaseSurface once on the agent's SnailController and ends successfully
 * in the same execution.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_SnailController_ReleaseSurface : ActionTask<SnailController>
{
	public ExecuteFunction_SnailController_ReleaseSurface()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.ReleaseSurface();
		EndAction();
	}
}
