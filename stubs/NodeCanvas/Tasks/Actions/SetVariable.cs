// Replacement of NodeCanvas: SetVariable<T>, sets a blackboard variable to a value.
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
	[Category("✫ Blackboard")]
	[Description("Set a blackboard variable to a value")]
	public class SetVariable<T> : ActionTask
	{
		[BlackboardOnly]
		public BBParameter<T> valueA;
		public BBParameter<T> valueB;

		protected override string info
		{
			get { return valueA + " = " + valueB; }
		}

		protected override void OnExecute()
		{
			valueA.value = valueB.value;
			EndAction(true);
		}
	}
}
