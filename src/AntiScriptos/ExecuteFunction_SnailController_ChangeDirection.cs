/*
 * Graph action that calls ChangeDirection once on the agent's SnailController and ends
 * successfully in the same execution.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_SnailController_ChangeDirection : ActionTask<SnailController>
{
	public ExecuteFunction_SnailController_ChangeDirection()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.ChangeDirection();
		EndAction();
	}
}
