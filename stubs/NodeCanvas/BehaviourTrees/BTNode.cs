// Replacement of NodeCanvas: the behaviour tree nodes: ActionNode, ConditionNode, Sequencer and Selector.
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;

namespace NodeCanvas.BehaviourTrees
{
	[Serializable]
	public abstract class BTNode
	{
		public string name;

		public Status status { get; protected set; }

		public Status Execute(BehaviourTree tree)
		{
			status = OnExecute(tree);
			return status;
		}

		public virtual void Reset()
		{
			status = Status.Resting;
		}

		protected abstract Status OnExecute(BehaviourTree tree);
	}

	[Serializable]
	public class ActionNode : BTNode
	{
		public ActionTask action;

		public ActionNode()
		{
		}

		public ActionNode(ActionTask action)
		{
			this.action = action;
		}

		protected override Status OnExecute(BehaviourTree tree)
		{
			if (action == null)
				return Status.Optional;
			action.SetOwnerSystem(tree);
			return action.ExecuteAction(tree.agent, tree.blackboard);
		}

		public override void Reset()
		{
			if (action != null && action.isRunning)
				action.EndAction(null);
			base.Reset();
		}
	}

	[Serializable]
	public class ConditionNode : BTNode
	{
		public ConditionTask condition;

		public ConditionNode()
		{
		}

		public ConditionNode(ConditionTask condition)
		{
			this.condition = condition;
		}

		protected override Status OnExecute(BehaviourTree tree)
		{
			if (condition == null)
				return Status.Optional;
			condition.SetOwnerSystem(tree);
			return condition.CheckCondition(tree.agent, tree.blackboard) ? Status.Success : Status.Failure;
		}
	}

	[Serializable]
	public abstract class BTComposite : BTNode
	{
		public List<BTNode> children = new List<BTNode>();

		protected int m_Current;

		public T AddChild<T>(T child) where T : BTNode
		{
			children.Add(child);
			return child;
		}

		public override void Reset()
		{
			m_Current = 0;
			foreach (BTNode child in children)
				child.Reset();
			base.Reset();
		}

		protected Status Run(BehaviourTree tree, Status stopOn, Status whenDone)
		{
			for (; m_Current < children.Count; m_Current++)
			{
				Status result = children[m_Current].Execute(tree);
				if (result == Status.Running)
					return Status.Running;
				if (result == stopOn)
				{
					m_Current = 0;
					return stopOn;
				}
			}
			m_Current = 0;
			return whenDone;
		}
	}

	[Serializable]
	public class Sequencer : BTComposite
	{
		protected override Status OnExecute(BehaviourTree tree)
		{
			return Run(tree, Status.Failure, Status.Success);
		}
	}

	[Serializable]
	public class Selector : BTComposite
	{
		protected override Status OnExecute(BehaviourTree tree)
		{
			return Run(tree, Status.Success, Status.Failure);
		}
	}
}
