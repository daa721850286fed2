/*
 * Condition that passes when the SpiderDropDownController agent's GroundDetected equals the
 * blackboard bool; setting the value to false passes while no ground is detected.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

[Category("AntiScriptos")]
public class CheckProperty_SpiderDropDownController_GroundDetected : ConditionTask<SpiderDropDownController>
{
	public CompareMethod comparison = new CompareMethod();
	public BBParameter<System.Boolean> value = new BBParameter<System.Boolean>();
	
	protected override bool OnCheck()
	{
		return(agent.GroundDetected == value.value);
	}
}
