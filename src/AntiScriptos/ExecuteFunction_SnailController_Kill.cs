/*
 * Graph action that calls Kill once on the agent's SnailController and ends successfully at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_SnailController_Kill : ActionTask<SnailController>
{
	public ExecuteFunction_SnailController_Kill()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.Kill();
		EndAction();
	}
}
