/*
 * Graph action that calls ClearInstruction once on the agent's SnailTracker and ends successfully
 * in the same execution.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_SnailTracker_ClearInstruction : ActionTask<SnailTracker>
{
	public ExecuteFunction_SnailTracker_ClearInstruction()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.ClearInstruction();
		EndAction();
	}
}
