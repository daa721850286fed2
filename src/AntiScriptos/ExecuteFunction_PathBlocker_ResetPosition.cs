/*
 * Graph action that calls ResetPosition once on the agent's PathBlocker component and then ends
 * successfully.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_PathBlocker_ResetPosition : ActionTask<PathBlocker>
{
	public ExecuteFunction_PathBlocker_ResetPosition()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.ResetPosition();
		EndAction();
	}
}
