/*
 * Graph action that calls Restart once on the agent's SpiderAimerController and ends successfully
 * in the same execution.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_SpiderAimerController_Restart : ActionTask<SpiderAimerController>
{
	public ExecuteFunction_SpiderAimerController_Restart()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.Restart();
		EndAction();
	}
}
