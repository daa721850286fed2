// Replacement of NodeCanvas: ConditionTask, a check (OnCheck) a graph asks of an agent, optionally inverted.
using System;
using UnityEngine;

namespace NodeCanvas.Framework
{
	[Serializable]
	public abstract class ConditionTask : Task
	{
		public bool invert;

		int m_YieldReturn = -1;
		bool m_Enabled;

		protected override bool isListening
		{
			get { return m_Enabled; }
		}

		public bool CheckCondition(Component agent, IBlackboard blackboard)
		{
			if (!isActive)
				return false;
			if (!Set(agent, blackboard))
				return false;
			if (m_YieldReturn != -1)
			{
				bool yielded = m_YieldReturn == 1;
				m_YieldReturn = -1;
				return invert ? !yielded : yielded;
			}
			bool result = OnCheck();
			return invert ? !result : result;
		}

		public void Enable(Component agent, IBlackboard blackboard)
		{
			if (m_Enabled || !isActive)
				return;
			if (!Set(agent, blackboard))
				return;
			m_Enabled = true;
			m_YieldReturn = -1;
			OnEnable();
		}

		public void Disable()
		{
			if (!m_Enabled)
				return;
			m_Enabled = false;
			m_YieldReturn = -1;
			OnDisable();
		}

		protected void YieldReturn(bool value)
		{
			m_YieldReturn = value ? 1 : 0;
		}

		protected virtual bool OnCheck()
		{
			return true;
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void OnDisable()
		{
		}
	}

	[Serializable]
	public abstract class ConditionTask<T> : ConditionTask where T : class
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
