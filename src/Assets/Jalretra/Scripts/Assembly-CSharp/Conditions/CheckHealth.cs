/*
 * Compares the agent's current health with an integer using the chosen compare method, with no
 * tolerance; for example, LessThan 10 passes at 9 health.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Conditions{

	public class CheckHealth : ConditionTask<Health>{
		public CompareMethod checkType;
		public BBParameter<int> value;

		protected override string info{
			get {return "Check Health " + OperationTools.GetCompareString(checkType) + value;}
		}

		protected override bool OnCheck(){
			return OperationTools.Compare(agent.CurrentHealth, value.value, checkType);
		}
	}
}
