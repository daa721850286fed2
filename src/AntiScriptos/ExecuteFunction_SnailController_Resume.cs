/*
 * Graph action that calls Resume on the agent's SnailController and ends at once, pairing with the
 * Pause action.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_SnailController_Resume : ActionTask<SnailController>
{
	public ExecuteFunction_SnailController_Resume()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.Resume();
		EndAction();
	}
}
