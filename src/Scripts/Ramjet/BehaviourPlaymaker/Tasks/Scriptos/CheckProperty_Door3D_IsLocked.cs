/*
 * Condition that passes when the Door3D agent's IsLocked equals the blackboard bool; setting the
 * value to false passes only while the door is unlocked.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

[Category("AntiScriptos")]
public class CheckProperty_Door3D_IsLocked : ConditionTask<Door3D>
{
	public CompareMethod comparison = new CompareMethod();
	public BBParameter<System.Boolean> value = new BBParameter<System.Boolean>();
	
	protected override bool OnCheck()
	{
		return(agent.IsLocked== value.value);
	}
}
