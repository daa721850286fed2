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
	public abstract class BTComposite : BTNode
	{
		public List<BTNode> children = new List<BTNode>();

		protected int m_Current;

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
	public class Selector : BTComposite
	{
		protected override Status OnExecute(BehaviourTree tree)
		{
			return Run(tree, Status.Success, Status.Failure);
		}
	}
}
