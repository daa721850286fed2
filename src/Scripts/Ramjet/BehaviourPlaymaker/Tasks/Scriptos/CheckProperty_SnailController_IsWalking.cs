/*
 * Condition that passes when the SnailController agent's IsWalking equals the blackboard bool;
 * setting the value to false passes while the snail is not walking.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

[Category("AntiScriptos")]
public class CheckProperty_SnailController_IsWalking : ConditionTask<SnailController>
{
	public CompareMethod comparison = new CompareMethod();
	public BBParameter<System.Boolean> value = new BBParameter<System.Boolean>();
	
	protected override bool OnCheck()
	{
		return(agent.IsWalking== value.value);
	}
}
