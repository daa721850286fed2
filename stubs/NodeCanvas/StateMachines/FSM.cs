// Replacement of NodeCanvas: FSM, a state machine graph: one current state, transitions taken when their condition holds.
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.StateMachines
{
	public class FSM : Graph
	{
		const int MaxTransitionsPerTick = 64;

		public List<FSMState> states = new List<FSMState>();
		public FSMState startState;

		FSMState m_CurrentState;
		FSMState m_PreviousState;
		int m_TransitionsThisTick;

		public event Action<FSMState> onStateEnter;
		public event Action<FSMState> onStateExit;

		public FSMState currentState
		{
			get { return m_CurrentState; }
		}

		public string currentStateName
		{
			get { return m_CurrentState != null ? m_CurrentState.name : null; }
		}

		public string previousStateName
		{
			get { return m_PreviousState != null ? m_PreviousState.name : null; }
		}

		public T AddState<T>(T state) where T : FSMState
		{
			state.fsm = this;
			states.Add(state);
			if (startState == null)
				startState = state;
			return state;
		}

		public ActionState AddActionState(string stateName)
		{
			return AddState(new ActionState(stateName));
		}

		public FSMState GetStateWithName(string stateName)
		{
			foreach (FSMState state in states)
			{
				if (state.name == stateName)
					return state;
			}
			return null;
		}

		public FSMState TriggerState(string stateName)
		{
			FSMState state = GetStateWithName(stateName);
			if (state == null)
			{
				Debug.LogWarning("No State with name '" + stateName + "' found on FSM '" + name + "'");
				return null;
			}
			EnterState(state);
			return state;
		}

		public bool EnterState(FSMState newState)
		{
			if (!isRunning || newState == null)
				return false;
			if (++m_TransitionsThisTick > MaxTransitionsPerTick)
			{
				Debug.LogWarning("FSM '" + name + "' changed state too many times in one frame; stopped at '" + newState.name + "'");
				return false;
			}
			FSMState last = m_CurrentState;
			if (last != null)
			{
				last.Exit();
				if (onStateExit != null)
					onStateExit(last);
			}
			m_PreviousState = last;
			m_CurrentState = newState;
			newState.Enter();
			if (onStateEnter != null && m_CurrentState == newState)
				onStateEnter(newState);
			if (m_CurrentState == newState && isRunning)
				CheckCurrentState();
			return true;
		}

		void CheckCurrentState()
		{
			FSMState state = m_CurrentState;
			if (state == null || state.status == Status.Running)
				return;
			if (state.CheckTransitions())
				return;
			if (m_CurrentState == state && state.outConnections.Count == 0)
				Stop(state.status == Status.Success);
		}

		protected override void OnGraphStarted()
		{
			m_TransitionsThisTick = 0;
			m_PreviousState = null;
			m_CurrentState = null;
			if (startState == null)
			{
				Debug.LogError("FSM '" + name + "' has no start state");
				Stop(false);
				return;
			}
			EnterState(startState);
		}

		protected override void OnGraphUpdate()
		{
			m_TransitionsThisTick = 0;
			FSMState state = m_CurrentState;
			if (state == null)
			{
				Stop(false);
				return;
			}
			if (state.CheckTransitions())
				return;
			if (state.status == Status.Running)
			{
				state.Update();
				if (m_CurrentState == state && isRunning)
					CheckCurrentState();
			}
			else
				CheckCurrentState();
		}

		protected override void OnGraphStoped()
		{
			FSMState state = m_CurrentState;
			if (state != null)
			{
				state.Exit();
				if (onStateExit != null)
					onStateExit(state);
			}
			m_PreviousState = state;
			m_CurrentState = null;
		}

		protected override void OnGraphPaused()
		{
			if (m_CurrentState != null)
				m_CurrentState.Pause();
		}
	}
}
