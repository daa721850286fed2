// Replacement of NodeCanvas: GraphOwner, the component that runs a graph on its GameObject with the engine's loop.
using System;
using ParadoxNotion;
using UnityEngine;

namespace NodeCanvas.Framework
{
	public abstract class GraphOwner : MonoBehaviour
	{
		public enum EnableAction { EnableBehaviour, DoNothing }

		public enum DisableAction { DisableBehaviour, PauseBehaviour, DoNothing }

		public EnableAction enableAction = EnableAction.EnableBehaviour;
		public DisableAction disableAction = DisableAction.DisableBehaviour;
		public bool unscaledTime;
		public bool fixedUpdate;

		IBlackboard m_Blackboard;
		bool m_Started;
		bool m_StartCancelled;

		public abstract Graph graph { get; set; }

		public bool mInitialised { get; private set; }

		public IBlackboard blackboard
		{
			get
			{
				if (m_Blackboard == null || (m_Blackboard is UnityEngine.Object && (UnityEngine.Object)m_Blackboard == null))
					m_Blackboard = GetComponent<Blackboard>();
				return m_Blackboard;
			}
			set { m_Blackboard = value; }
		}

		public bool isRunning
		{
			get { return graph != null && graph.isRunning; }
		}

		public bool isPaused
		{
			get { return graph != null && graph.isPaused; }
		}

		public void StartBehaviour()
		{
			StartBehaviour((Action<bool>)null);
		}

		public void StartBehaviour(Action<bool> callback)
		{
			Graph g = graph;
			if (g == null)
				return;
			mInitialised = true;
			g.StartGraph(this, blackboard, unscaledTime, fixedUpdate, callback);
		}

		public void StartBehaviour(Graph newGraph)
		{
			SwitchBehaviour(newGraph);
		}

		public void SwitchBehaviour(Graph newGraph, Action<bool> callback = null)
		{
			StopBehaviour(true);
			graph = newGraph;
			StartBehaviour(callback);
		}

		public void StopBehaviour(bool success = true)
		{
			if (graph != null)
				graph.Stop(success);
		}

		public void PauseBehaviour()
		{
			if (graph != null)
				graph.Pause();
		}

		public void UpdateBehaviour()
		{
			if (graph != null)
				graph.UpdateGraph();
		}

		public void StopTheStartCoroutine()
		{
			if (!m_Started)
				m_StartCancelled = true;
		}

		public void SendEvent(string eventName)
		{
			SendEvent(new EventData(eventName));
		}

		public void SendEvent<T>(string eventName, T eventValue)
		{
			SendEvent(new EventData<T>(eventName, eventValue));
		}

		public void SendEvent(EventData eventData)
		{
			if (graph != null)
				graph.SendEvent(eventData);
		}

		public static void SendGlobalEvent<T>(string eventName, T eventValue)
		{
			Graph.SendGlobalEvent(eventName, eventValue);
		}

		protected virtual void Awake()
		{
			mInitialised = true;
		}

		protected virtual void Start()
		{
			m_Started = true;
			if (m_StartCancelled)
				return;
			if (enableAction == EnableAction.EnableBehaviour)
				StartBehaviour();
		}

		protected virtual void OnEnable()
		{
			if (!m_Started)
				return;
			if (isPaused || enableAction == EnableAction.EnableBehaviour)
				StartBehaviour();
		}

		protected virtual void OnDisable()
		{
			if (disableAction == DisableAction.DisableBehaviour)
				StopBehaviour();
			else if (disableAction == DisableAction.PauseBehaviour)
				PauseBehaviour();
		}

		protected virtual void OnDestroy()
		{
			StopBehaviour();
		}

		protected virtual void Update()
		{
			Graph g = graph;
			if (g != null && !g.fixedUpdate)
				g.UpdateGraph();
		}

		protected virtual void FixedUpdate()
		{
			Graph g = graph;
			if (g != null && g.fixedUpdate)
				g.UpdateGraph(g.unscaledTime ? Time.fixedUnscaledDeltaTime : Time.fixedDeltaTime);
		}
	}

	public abstract class GraphOwner<T> : GraphOwner where T : Graph
	{
		public T behaviour;

		public override Graph graph
		{
			get { return behaviour; }
			set { behaviour = (T)value; }
		}
	}
}
