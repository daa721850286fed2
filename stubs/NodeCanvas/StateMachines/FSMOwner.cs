// Replacement of NodeCanvas: FSMOwner, the component that runs an FSM on its GameObject.
using NodeCanvas.Framework;

namespace NodeCanvas.StateMachines
{
	public class FSMOwner : GraphOwner<FSM>
	{
		public string currentRootStateName
		{
			get { return behaviour != null ? behaviour.currentStateName : null; }
		}

		public string previousRootStateName
		{
			get { return behaviour != null ? behaviour.previousStateName : null; }
		}

		public FSMState TriggerState(string stateName)
		{
			if (behaviour == null)
				return null;
			return behaviour.TriggerState(stateName);
		}
	}
}
