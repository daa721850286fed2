/*
 * Condition that passes when the CrabPunch agent's HasToPunch equals the blackboard bool; setting
 * the value to false tests that no punch is pending.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

[Category("AntiScriptos")]
public class CheckProperty_CrabPunch_HasToPunch : ConditionTask<CrabPunch>
{
	public CompareMethod comparison = new CompareMethod();
	public BBParameter<System.Boolean> value = new BBParameter<System.Boolean>();
	
	protected override bool OnCheck()
	{
		return(agent.HasToPunch== value.value);
	}
}
