// Replacement of NodeCanvas: Graph, the base of FSMs and behaviour trees: runs on an agent with a blackboard, ticks, receives events.
using System;
using System.Collections.Generic;
using ParadoxNotion;
using UnityEngine;

namespace NodeCanvas.Framework
{
	public abstract class Graph : ScriptableObject, ITaskSystem
	{
		static readonly List<Graph> s_RunningGraphs = new List<Graph>();

		Component m_Agent;
		IBlackboard m_Blackboard;
		bool m_IsRunning;
		bool m_IsPaused;
		float m_ElapsedTime;
		bool m_UnscaledTime;
		bool m_FixedUpdate;
		Action<bool> m_OnFinish;

		public event Action<EventData> onCustomEvent;

		public Component agent
		{
			get { return m_Agent; }
			set { m_Agent = value; }
		}

		public IBlackboard blackboard
		{
			get { return m_Blackboard; }
			set { m_Blackboard = value; }
		}

		public UnityEngine.Object contextObject
		{
			get { return this; }
		}

		public bool isRunning
		{
			get { return m_IsRunning; }
		}

		public bool isPaused
		{
			get { return m_IsPaused; }
		}

		public float elapsedTime
		{
			get { return m_ElapsedTime; }
		}

		public bool unscaledTime
		{
			get { return m_UnscaledTime; }
		}

		public bool fixedUpdate
		{
			get { return m_FixedUpdate; }
		}

		public static List<Graph> runningGraphs
		{
			get
			{
				s_RunningGraphs.RemoveAll(g => g == null);
				return s_RunningGraphs;
			}
		}

		public void SendTaskOwnerDefaults()
		{
		}

		public void StartGraph(Component newAgent, IBlackboard newBlackboard, bool unscaledTime = false, bool fixedUpdate = false, Action<bool> callback = null)
		{
			if (m_IsRunning)
			{
				if (m_IsPaused)
				{
					m_IsPaused = false;
					OnGraphUnpaused();
				}
				if (callback != null)
					m_OnFinish = callback;
				return;
			}
			m_Agent = newAgent;
			m_Blackboard = newBlackboard;
			m_UnscaledTime = unscaledTime;
			m_FixedUpdate = fixedUpdate;
			m_OnFinish = callback;
			m_ElapsedTime = 0f;
			m_IsPaused = false;
			m_IsRunning = true;
			if (!s_RunningGraphs.Contains(this))
				s_RunningGraphs.Add(this);
			OnGraphStarted();
		}

		public void UpdateGraph()
		{
			UpdateGraph(m_UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
		}

		public void UpdateGraph(float deltaTime)
		{
			if (!m_IsRunning || m_IsPaused)
				return;
			m_ElapsedTime += deltaTime;
			OnGraphUpdate();
		}

		public void Stop(bool success = true)
		{
			if (!m_IsRunning)
				return;
			m_IsRunning = false;
			m_IsPaused = false;
			s_RunningGraphs.Remove(this);
			OnGraphStoped();
			Action<bool> callback = m_OnFinish;
			m_OnFinish = null;
			if (callback != null)
				callback(success);
		}

		public void Pause()
		{
			if (!m_IsRunning || m_IsPaused)
				return;
			m_IsPaused = true;
			OnGraphPaused();
		}

		public void SendEvent<T>(string eventName, T eventValue)
		{
			SendEvent(new EventData<T>(eventName, eventValue));
		}

		public void SendEvent(EventData eventData)
		{
			if (!m_IsRunning || eventData == null)
				return;
			if (onCustomEvent != null)
				onCustomEvent(eventData);
		}

		public static void SendGlobalEvent<T>(string eventName, T eventValue)
		{
			SendGlobalEvent(new EventData<T>(eventName, eventValue));
		}

		public static void SendGlobalEvent(EventData eventData)
		{
			foreach (Graph graph in runningGraphs.ToArray())
				graph.SendEvent(eventData);
		}

		protected virtual void OnGraphStarted()
		{
		}

		protected virtual void OnGraphUpdate()
		{
		}

		protected virtual void OnGraphStoped()
		{
		}

		protected virtual void OnGraphPaused()
		{
		}

		protected virtual void OnGraphUnpaused()
		{
		}

		protected virtual void OnDestroy()
		{
			s_RunningGraphs.Remove(this);
		}
	}
}
