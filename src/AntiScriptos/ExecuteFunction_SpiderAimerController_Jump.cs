/*
 * Graph action that calls Jump once on the agent's SpiderAimerController and ends successfully in
 * the same execution.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_SpiderAimerController_Jump : ActionTask<SpiderAimerController>
{
	public ExecuteFunction_SpiderAimerController_Jump()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.Jump();
		EndAction();
	}
}
