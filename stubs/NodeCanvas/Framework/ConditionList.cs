// Replacement of NodeCanvas: ConditionList, conditions checked together: all of them true, or any one.
using System;
using System.Collections.Generic;

namespace NodeCanvas.Framework
{
	[Serializable]
	public class ConditionList : ConditionTask, ISubTasksContainer
	{
		public enum ConditionsCheckMode { AllTrueRequired, AnyTrueSuffice }

		public ConditionsCheckMode checkMode = ConditionsCheckMode.AllTrueRequired;
		public List<ConditionTask> conditions = new List<ConditionTask>();

		public ConditionList()
		{
		}

		public ConditionList(ConditionsCheckMode mode)
		{
			checkMode = mode;
		}

		public bool allTrueRequired
		{
			get { return checkMode == ConditionsCheckMode.AllTrueRequired; }
			set { checkMode = value ? ConditionsCheckMode.AllTrueRequired : ConditionsCheckMode.AnyTrueSuffice; }
		}

		public Task[] GetTasks()
		{
			return conditions.ToArray();
		}

		public ConditionTask AddCondition(ConditionTask condition)
		{
			conditions.Add(condition);
			condition.SetOwnerSystem(ownerSystem);
			return condition;
		}

		protected override string info
		{
			get
			{
				List<string> lines = new List<string>();
				foreach (ConditionTask condition in conditions)
					lines.Add(condition.summaryInfo);
				return string.Join(allTrueRequired ? "\nAND\n" : "\nOR\n", lines);
			}
		}

		protected override void OnEnable()
		{
			foreach (ConditionTask condition in conditions)
			{
				condition.SetOwnerSystem(ownerSystem);
				condition.Enable(agent, blackboard);
			}
		}

		protected override void OnDisable()
		{
			foreach (ConditionTask condition in conditions)
				condition.Disable();
		}

		protected override bool OnCheck()
		{
			int trueCount = 0;
			foreach (ConditionTask condition in conditions)
			{
				condition.SetOwnerSystem(ownerSystem);
				if (condition.CheckCondition(agent, blackboard))
				{
					trueCount++;
					if (!allTrueRequired)
						return true;
				}
				else if (allTrueRequired)
					return false;
			}
			return conditions.Count == 0 || trueCount == conditions.Count;
		}
	}
}
