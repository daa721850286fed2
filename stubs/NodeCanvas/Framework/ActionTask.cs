// Replacement of NodeCanvas: ActionTask, an action that starts (OnExecute), runs each tick (OnUpdate) and ends with EndAction.
using System;
using UnityEngine;

namespace NodeCanvas.Framework
{
	[Serializable]
	public abstract class ActionTask : Task
	{
		Status m_Status = Status.Resting;
		float m_TimeStarted;
		bool m_IsPaused;
		bool m_Executing;
		bool m_Latched;

		public Status status
		{
			get { return m_Status; }
		}

		public bool isRunning
		{
			get { return m_Status == Status.Running; }
		}

		protected override bool isListening
		{
			get { return m_Status == Status.Running; }
		}

		public float elapsedTime
		{
			get { return isRunning ? ownerElapsedTime - m_TimeStarted : 0f; }
		}

		public Status ExecuteAction(Component agent, IBlackboard blackboard)
		{
			if (!isActive)
				return Status.Optional;
			if (m_Latched)
			{
				m_Latched = false;
				return m_Status;
			}
			m_Executing = true;
			try
			{
				if (m_Status == Status.Running)
				{
					if (m_IsPaused)
					{
						m_IsPaused = false;
						OnResume();
					}
					OnUpdate();
					return m_Status;
				}
				if (!Set(agent, blackboard))
					return Status.Failure;
				m_TimeStarted = ownerElapsedTime;
				m_IsPaused = false;
				m_Status = Status.Running;
				OnExecute();
				return m_Status;
			}
			finally
			{
				m_Executing = false;
			}
		}

		public void EndAction()
		{
			EndAction(true);
		}

		public void EndAction(bool success)
		{
			EndAction((bool?)success);
		}

		public void EndAction(bool? success)
		{
			if (m_Status != Status.Running)
				return;
			m_IsPaused = false;
			m_Status = success == true ? Status.Success : success == false ? Status.Failure : Status.Resting;
			m_Latched = success != null && !m_Executing;
			if (success == null)
				OnInterrupt();
			OnStop();
		}

		public void PauseAction()
		{
			if (m_Status != Status.Running || m_IsPaused)
				return;
			m_IsPaused = true;
			OnPause();
		}

		public void Pause()
		{
			PauseAction();
		}

		protected virtual void OnExecute()
		{
		}

		protected virtual void OnUpdate()
		{
		}

		protected virtual void OnStop()
		{
		}

		protected virtual void OnInterrupt()
		{
		}

		protected virtual void OnPause()
		{
		}

		protected virtual void OnResume()
		{
		}
	}

	[Serializable]
	public abstract class ActionTask<T> : ActionTask where T : class
	{
		public override Type agentType
		{
			get { return typeof(T); }
		}

		public new T agent
		{
			get { return base.agent as T; }
		}
	}
}
