/*
 * Graph action that calls RotationComplete on the agent's
 * PushPullHandleHolderRotatingPlatformTrigger once and then ends successfully, letting the graph
 * continue without waiting.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_PushPullHandleHolderRotatingPlatformTrigger_RotationComplete : ActionTask<PushPullHandleHolderRotatingPlatformTrigger>
{
	public ExecuteFunction_PushPullHandleHolderRotatingPlatformTrigger_RotationComplete()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.RotationComplete();
		EndAction();
	}
}
