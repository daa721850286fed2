/*
 * Graph action that calls Roll once on the agent's SnailController and ends successfully at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_SnailController_Roll : ActionTask<SnailController>
{
	public ExecuteFunction_SnailController_Roll()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.Roll();
		EndAction();
	}
}
