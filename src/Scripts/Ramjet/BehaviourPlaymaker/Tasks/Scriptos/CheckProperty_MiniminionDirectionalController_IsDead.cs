/*
 * Condition that passes when the MiniminionDirectionalController agent's IsDead equals the
 * blackboard bool; setting the value to false passes while the minion is alive.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

[Category("AntiScriptos")]
public class CheckProperty_MiniminionDirectionalController_IsDead : ConditionTask<MiniminionDirectionalController>
{
	public CompareMethod comparison = new CompareMethod();
	public BBParameter<System.Boolean> value = new BBParameter<System.Boolean>();
	
	protected override bool OnCheck()
	{
		return(agent.IsDead == value.value);
	}
}
