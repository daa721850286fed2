/*
 * Graph action that calls RestartTimer once on the agent's SpiderAimerController and ends
 * successfully in the same execution, without waiting.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_SpiderAimerController_RestartTimer : ActionTask<SpiderAimerController>
{
	public ExecuteFunction_SpiderAimerController_RestartTimer()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.RestartTimer();
		EndAction();
	}
}
