/*
 * Graph action that calls ResetGameObject once on the agent's ObjectReset component and then ends
 * successfully.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_ObjectReset_ResetGameObject : ActionTask<ObjectReset>
{
	public ExecuteFunction_ObjectReset_ResetGameObject()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.ResetGameObject();
		EndAction();
	}
}
