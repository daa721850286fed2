// Replacement of NodeCanvas: ListContainsElement<T>, true when a list holds an element.
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Conditions
{
	[Category("✫ Blackboard/Lists")]
	public class ListContainsElement<T> : ConditionTask
	{
		[RequiredField]
		[BlackboardOnly]
		public BBParameter<List<T>> targetList;
		public BBParameter<T> checkElement;

		protected override string info
		{
			get { return targetList + " contains " + checkElement; }
		}

		protected override bool OnCheck()
		{
			return targetList.value != null && targetList.value.Contains(checkElement.value);
		}
	}
}
