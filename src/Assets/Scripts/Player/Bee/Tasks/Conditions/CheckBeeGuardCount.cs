/*
 * Compares the agent's current armour against a blackboard value; infinite armour always passes,
 * whatever comparison is chosen.
 */
using ParadoxNotion;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

public class CheckBeeGuardCount : ConditionTask<PlayerBeeGuardArmour>
{
	public CompareMethod comparison;
	public BBParameter<int> value = new BBParameter<int>();

	protected override string info {
		get {
			return base.info + " " + OperationTools.GetCompareString(comparison) + " " + value;
		}
	}

	protected override bool OnCheck() {
		return  agent.Infinite || OperationTools.Compare(agent.CurrentArmour, value.value, comparison);
	}
}
