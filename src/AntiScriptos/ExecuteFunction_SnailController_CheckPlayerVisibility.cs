/*
 * Graph condition that is true exactly when the agent's CheckPlayerVisibility returns true,
 * rechecked on every evaluation.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_SnailController_CheckPlayerVisibility : ConditionTask<SnailController>
{
	public ExecuteFunction_SnailController_CheckPlayerVisibility()
	{
	}

	protected override bool OnCheck()
	{
		return agent.CheckPlayerVisibility();
	}
}
