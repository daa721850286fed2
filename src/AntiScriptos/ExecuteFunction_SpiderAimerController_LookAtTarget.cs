/*
 * Graph action that passes a rotation speed read from its parameter to the agent's LookAtTarget,
 * calling it once per run, then ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_SpiderAimerController_LookAtTarget : ActionTask<SpiderAimerController>
{
	public BBParameter<float> rotationSpeedValue = new BBParameter<float>();

	public ExecuteFunction_SpiderAimerController_LookAtTarget()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.LookAtTarget(rotationSpeedValue.value);
		EndAction();
	}
}
