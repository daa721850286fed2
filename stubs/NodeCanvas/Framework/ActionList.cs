// Replacement of NodeCanvas: ActionList, actions run one after another or all together as one action.
using System;
using System.Collections.Generic;

namespace NodeCanvas.Framework
{
	[Serializable]
	public class ActionList : ActionTask, ISubTasksContainer
	{
		public enum ActionsExecutionMode { ActionsRunInSequence, ActionsRunInParallel }

		public ActionsExecutionMode executionMode = ActionsExecutionMode.ActionsRunInSequence;
		public List<ActionTask> actions = new List<ActionTask>();

		int m_CurrentIndex;
		readonly List<ActionTask> m_Finished = new List<ActionTask>();

		public ActionList()
		{
		}

		public Task[] GetTasks()
		{
			return actions.ToArray();
		}

		public ActionTask AddAction(ActionTask action)
		{
			actions.Add(action);
			action.SetOwnerSystem(ownerSystem);
			return action;
		}

		protected override string info
		{
			get
			{
				List<string> lines = new List<string>();
				foreach (ActionTask action in actions)
					lines.Add(action.summaryInfo);
				return string.Join("\n", lines);
			}
		}

		protected override void OnExecute()
		{
			m_CurrentIndex = 0;
			m_Finished.Clear();
			Step();
		}

		protected override void OnUpdate()
		{
			Step();
		}

		void Step()
		{
			if (executionMode == ActionsExecutionMode.ActionsRunInSequence)
			{
				while (m_CurrentIndex < actions.Count)
				{
					ActionTask action = actions[m_CurrentIndex];
					action.SetOwnerSystem(ownerSystem);
					Status result = action.ExecuteAction(agent, blackboard);
					if (!isRunning)
						return;
					if (result == Status.Running)
						return;
					if (result == Status.Failure)
					{
						EndAction(false);
						return;
					}
					m_CurrentIndex++;
				}
				EndAction(true);
				return;
			}
			foreach (ActionTask action in actions.ToArray())
			{
				if (m_Finished.Contains(action))
					continue;
				action.SetOwnerSystem(ownerSystem);
				Status result = action.ExecuteAction(agent, blackboard);
				if (!isRunning)
					return;
				if (result == Status.Failure)
				{
					EndAction(false);
					return;
				}
				if (result != Status.Running)
					m_Finished.Add(action);
			}
			if (m_Finished.Count >= actions.Count)
				EndAction(true);
		}

		protected override void OnStop()
		{
			foreach (ActionTask action in actions)
			{
				if (action.isRunning)
					action.EndAction(null);
			}
		}

		protected override void OnPause()
		{
			foreach (ActionTask action in actions)
			{
				if (action.isRunning)
					action.PauseAction();
			}
		}
	}
}
