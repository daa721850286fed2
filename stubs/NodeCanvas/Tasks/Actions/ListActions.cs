// Replacement of NodeCanvas: the list actions AddElementToList, RemoveElementFromList, PickListElement, PickRandomListElement and SetListElement.
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
	[Category("✫ Blackboard/Lists")]
	public class AddElementToList<T> : ActionTask
	{
		[RequiredField]
		[BlackboardOnly]
		public BBParameter<List<T>> targetList;
		public BBParameter<T> targetElement;

		protected override string info
		{
			get { return "Add " + targetElement + " In " + targetList; }
		}

		protected override void OnExecute()
		{
			if (targetList.value == null)
			{
				EndAction(false);
				return;
			}
			targetList.value.Add(targetElement.value);
			EndAction(true);
		}
	}

	[Category("✫ Blackboard/Lists")]
	public class RemoveElementFromList<T> : ActionTask
	{
		[RequiredField]
		[BlackboardOnly]
		public BBParameter<List<T>> targetList;
		public BBParameter<T> targetElement;

		protected override string info
		{
			get { return "Remove " + targetElement + " From " + targetList; }
		}

		protected override void OnExecute()
		{
			if (targetList.value == null)
			{
				EndAction(false);
				return;
			}
			targetList.value.Remove(targetElement.value);
			EndAction(true);
		}
	}

	[Category("✫ Blackboard/Lists")]
	public class PickListElement<T> : ActionTask
	{
		[RequiredField]
		public BBParameter<List<T>> targetList;
		public BBParameter<int> index;
		[BlackboardOnly]
		public BBParameter<T> saveAs;

		protected override string info
		{
			get { return saveAs + " = " + targetList + " [" + index + "]"; }
		}

		protected override void OnExecute()
		{
			List<T> list = targetList.value;
			int i = index.value;
			if (list == null || i < 0 || i >= list.Count)
			{
				EndAction(false);
				return;
			}
			saveAs.value = list[i];
			EndAction(true);
		}
	}

	[Category("✫ Blackboard/Lists")]
	public class PickRandomListElement<T> : ActionTask
	{
		[RequiredField]
		public BBParameter<List<T>> targetList;
		[BlackboardOnly]
		public BBParameter<T> saveAs;

		protected override string info
		{
			get { return saveAs + " = Random From " + targetList; }
		}

		protected override void OnExecute()
		{
			List<T> list = targetList.value;
			if (list == null || list.Count == 0)
			{
				EndAction(false);
				return;
			}
			saveAs.value = list[Random.Range(0, list.Count)];
			EndAction(true);
		}
	}

	[Category("✫ Blackboard/Lists")]
	public class SetListElement<T> : ActionTask
	{
		[RequiredField]
		[BlackboardOnly]
		public BBParameter<List<T>> targetList;
		public BBParameter<int> index;
		public BBParameter<T> newValue;

		protected override string info
		{
			get { return targetList + " [" + index + "] = " + newValue; }
		}

		protected override void OnExecute()
		{
			List<T> list = targetList.value;
			int i = index.value;
			if (list == null || i < 0 || i >= list.Count)
			{
				EndAction(false);
				return;
			}
			list[i] = newValue.value;
			EndAction(true);
		}
	}
}
