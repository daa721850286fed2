// Replacement of NodeCanvas: FSMState, a state of an FSM with its outgoing transitions.
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;

namespace NodeCanvas.StateMachines
{
	[Serializable]
	public abstract class FSMState
	{
		public string name;
		public List<FSMConnection> outConnections = new List<FSMConnection>();

		Status m_Status = Status.Resting;
		float m_EnterTime;

		public FSM fsm { get; internal set; }

		public Status status
		{
			get { return m_Status; }
		}

		protected FSMState()
		{
		}

		protected FSMState(string name)
		{
			this.name = name;
		}

		protected FSM FSM
		{
			get { return fsm; }
		}

		public FSMConnection AddTransition(FSMState target, ConditionTask condition = null)
		{
			FSMConnection connection = new FSMConnection(this, target, condition);
			outConnections.Add(connection);
			return connection;
		}

		internal void Enter()
		{
			m_EnterTime = fsm.elapsedTime;
			m_Status = Status.Running;
			foreach (FSMConnection connection in outConnections)
				connection.EnableCondition(fsm);
			OnEnter();
		}

		internal void Update()
		{
			if (m_Status == Status.Running)
				OnUpdate();
		}

		internal void Exit()
		{
			foreach (FSMConnection connection in outConnections)
				connection.DisableCondition();
			if (m_Status == Status.Running)
				m_Status = Status.Resting;
			OnExit();
			m_Status = Status.Resting;
		}

		internal void Pause()
		{
			OnPause();
		}

		public void Finish()
		{
			Finish(true);
		}

		public void Finish(bool success)
		{
			m_Status = success ? Status.Success : Status.Failure;
		}

		public bool CheckTransitions()
		{
			if (fsm == null || !fsm.isRunning)
				return false;
			foreach (FSMConnection connection in outConnections.ToArray())
			{
				if (!connection.isActive)
					continue;
				bool take;
				if (connection.condition == null)
					take = m_Status != Status.Running;
				else
					take = connection.condition.CheckCondition(fsm.agent, fsm.blackboard);
				if (take && fsm.currentState == this)
				{
					fsm.EnterState(connection.targetNode);
					return true;
				}
			}
			return false;
		}

		protected virtual void OnEnter()
		{
		}

		protected virtual void OnUpdate()
		{
		}

		protected virtual void OnExit()
		{
		}

		protected virtual void OnPause()
		{
		}

		public override string ToString()
		{
			return name;
		}
	}
}
