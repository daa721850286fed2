/*
 * Graph action that turns the agent's walk effects on or off according to a bool read from its
 * parameter when it runs, then ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_SpiderAimerController_SetWalkFXEnabled : ActionTask<SpiderAimerController>
{
	public BBParameter<bool> enabledValue = new BBParameter<bool>();

	public ExecuteFunction_SpiderAimerController_SetWalkFXEnabled()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.SetWalkFXEnabled(enabledValue.value);
		EndAction();
	}
}
