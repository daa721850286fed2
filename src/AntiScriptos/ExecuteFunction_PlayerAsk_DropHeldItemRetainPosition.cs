/*
 * Graph action that calls DropHeldItemRetainPosition once on the agent's PlayerAsk component and
 * then ends successfully.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_PlayerAsk_DropHeldItemRetainPosition : ActionTask<PlayerAsk>
{
	public ExecuteFunction_PlayerAsk_DropHeldItemRetainPosition()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.DropHeldItemRetainPosition();
		EndAction();
	}
}
