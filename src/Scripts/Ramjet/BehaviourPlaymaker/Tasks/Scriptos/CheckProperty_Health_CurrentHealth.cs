/*
 * Compares the Health agent's CurrentHealth with the blackboard int using the chosen comparison;
 * for example, a less-than comparison with value 1 passes at health 0.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

[Category("AntiScriptos")]
public class CheckProperty_Health_CurrentHealth : ConditionTask<Health>
{
	public CompareMethod comparison = new CompareMethod();
	public BBParameter<System.Int32> value = new BBParameter<System.Int32>();
	
	protected override bool OnCheck()
	{
		return(OperationTools.Compare(agent.CurrentHealth, value.value, comparison));
	}
}
