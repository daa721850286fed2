/*
 * Condition that passes when the FloaterController agent's PlayerDetected equals the blackboard
 * bool; setting the value to false passes while the player is undetected.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

[Category("AntiScriptos")]
public class CheckProperty_FloaterController_PlayerDetected : ConditionTask<FloaterController>
{
	public CompareMethod comparison = new CompareMethod();
	public BBParameter<System.Boolean> value = new BBParameter<System.Boolean>();
	
	protected override bool OnCheck()
	{
		return(agent.PlayerDetected == value.value);
	}
}
