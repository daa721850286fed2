// Replacement of NodeCanvas: FSMConnection, a transition from one FSM state to another, taken when its condition holds (or when the state finishes if it has none).
using System;
using NodeCanvas.Framework;

namespace NodeCanvas.StateMachines
{
	[Serializable]
	public class FSMConnection
	{
		public FSMState sourceNode;
		public FSMState targetNode;
		public ConditionTask condition;
		public bool isActive = true;

		public FSMConnection()
		{
		}

		public FSMConnection(FSMState source, FSMState target, ConditionTask condition)
		{
			sourceNode = source;
			targetNode = target;
			this.condition = condition;
		}

		internal void EnableCondition(FSM fsm)
		{
			if (condition == null)
				return;
			condition.SetOwnerSystem(fsm);
			condition.Enable(fsm.agent, fsm.blackboard);
		}

		internal void DisableCondition()
		{
			if (condition != null)
				condition.Disable();
		}
	}
}
