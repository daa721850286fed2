/*
 * Graph action that calls Disable once on the agent's ThrowablePickup and ends successfully in the
 * same execution.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_ThrowablePickup_Disable : ActionTask<ThrowablePickup>
{
	public ExecuteFunction_ThrowablePickup_Disable()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.Disable();
		EndAction();
	}
}
