/*
 * Graph action needing no agent component: it passes the input and factor parameters to
 * MathHelpers.RoundToNextMultiple and writes the float result into a blackboard variable before
 * ending.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteStaticFunction_MathHelpers_RoundToNextMultiple : ActionTask
{
	public BBParameter<float> inputValue = new BBParameter<float>();

	public BBParameter<float> factorValue = new BBParameter<float>();

	[BlackboardOnly]
	public BBParameter<float> returnValue = new BBParameter<float>();

	public ExecuteStaticFunction_MathHelpers_RoundToNextMultiple()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		returnValue.value = MathHelpers.RoundToNextMultiple(inputValue.value, factorValue.value);
		EndAction();
	}
}
