// Replacement of NodeCanvas: CheckVariable<T>, true when a blackboard variable equals a value.
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Conditions
{
	[Category("✫ Blackboard")]
	public class CheckVariable<T> : ConditionTask
	{
		[BlackboardOnly]
		public BBParameter<T> valueA;
		public BBParameter<T> valueB;

		protected override string info
		{
			get { return valueA + " == " + valueB; }
		}

		protected override bool OnCheck()
		{
			return Equals(valueA.value, valueB.value);
		}
	}
}
