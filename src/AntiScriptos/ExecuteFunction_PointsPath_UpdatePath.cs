/*
 * Graph action that calls UpdatePath once on the agent's PointsPath and ends successfully in the
 * same execution.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_PointsPath_UpdatePath : ActionTask<PointsPath>
{
	public ExecuteFunction_PointsPath_UpdatePath()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.UpdatePath();
		EndAction();
	}
}
