// Replacement of NodeCanvas: ActionState, an FSM state that runs an ActionList while it is current.
using System;
using NodeCanvas.Framework;

namespace NodeCanvas.StateMachines
{
	[Serializable]
	public class ActionState : FSMState
	{
		public ActionList actionList = new ActionList();
		public bool repeatStateActions;

		public ActionState()
		{
		}

		public ActionState(string name) : base(name)
		{
		}

		public ActionTask AddAction(ActionTask action)
		{
			return actionList.AddAction(action);
		}

		protected override void OnEnter()
		{
			Run();
		}

		protected override void OnUpdate()
		{
			Run();
		}

		void Run()
		{
			actionList.SetOwnerSystem(fsm);
			Status result = actionList.ExecuteAction(fsm.agent, fsm.blackboard);
			if (result == Status.Running || status != Status.Running)
				return;
			if (repeatStateActions)
				return;
			Finish(result != Status.Failure);
		}

		protected override void OnExit()
		{
			if (actionList.isRunning)
				actionList.EndAction(null);
		}

		protected override void OnPause()
		{
			actionList.PauseAction();
		}
	}
}
