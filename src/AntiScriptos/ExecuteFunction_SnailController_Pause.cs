/*
 * Graph action that calls Pause on the agent's SnailController and ends at once; the Resume action
 * undoes it.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_SnailController_Pause : ActionTask<SnailController>
{
	public ExecuteFunction_SnailController_Pause()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.Pause();
		EndAction();
	}
}
