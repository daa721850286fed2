/*
 * Graph action that calls PrepareToDrop once on the agent's SpiderDropDownController and ends
 * successfully without waiting.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_SpiderDropDownController_PrepareToDrop : ActionTask<SpiderDropDownController>
{
	public ExecuteFunction_SpiderDropDownController_PrepareToDrop()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.PrepareToDrop();
		EndAction();
	}
}
