/*
 * Compares the agent's current armour with an integer, except that infinite armour short-circuits
 * the test: greater comparisons pass and all others fail.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Conditions{

	public class CheckArmour : ConditionTask<HealthArmour>
    {
		public CompareMethod checkType;
		public BBParameter<int> value;

		protected override string info{
			get {return "Check Armour " + OperationTools.GetCompareString(checkType) + value;}
		}

		protected override bool OnCheck(){
			if (agent.Infinite)
			{
				// So with Infinite set, GreaterThan 50 passes and LessThan 50 fails.
				if (checkType == CompareMethod.GreaterThan || checkType == CompareMethod.GreaterOrEqualTo)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			return OperationTools.Compare(agent.CurrentArmour, value.value, checkType);
		}
	}
}
