// Replacement of NodeCanvas: Task, the base of actions and conditions run by a graph on an agent with a blackboard.
using System;
using System.Collections;
using System.Reflection;
using ParadoxNotion;
using ParadoxNotion.Design;
using ParadoxNotion.Services;
using UnityEngine;

namespace NodeCanvas.Framework
{
	[Serializable]
	public abstract class Task
	{
		ITaskSystem m_OwnerSystem;
		Task m_OwningTask;
		Component m_Agent;
		IBlackboard m_Blackboard;
		bool m_Initialized;
		bool m_IsActive = true;
		Graph m_EventGraph;
		MethodInfo m_OnCustomEvent;
		Component m_RoutedAgent;

		protected Task()
		{
			BBParameter.CreateMissingFields(this);
		}

		public ITaskSystem ownerSystem
		{
			get { return m_OwnerSystem; }
		}

		public bool isActive
		{
			get { return m_IsActive; }
			set { m_IsActive = value; }
		}

		public virtual Type agentType
		{
			get { return null; }
		}

		public Component agent
		{
			get { return m_Agent; }
		}

		public IBlackboard blackboard
		{
			get { return m_Blackboard; }
			set
			{
				m_Blackboard = value;
				BBParameter.SetBBFields(this, value);
			}
		}

		public string name
		{
			get
			{
				NameAttribute attribute = GetType().GetCustomAttribute<NameAttribute>(true);
				if (attribute != null)
					return attribute.name;
				string typeName = GetType().Name;
				int tick = typeName.IndexOf('`');
				return tick >= 0 ? typeName.Substring(0, tick) : typeName;
			}
		}

		protected string agentInfo
		{
			get
			{
				if (m_Agent != null)
					return m_Agent.name;
				return agentType != null ? agentType.Name : "Owner";
			}
		}

		protected virtual string info
		{
			get { return name; }
		}

		public string summaryInfo
		{
			get { return info; }
		}

		public void SetOwnerSystem(ITaskSystem newOwnerSystem)
		{
			m_OwnerSystem = newOwnerSystem;
		}

		public void SetOwningTask(Task task)
		{
			m_OwningTask = task;
		}

		protected virtual string OnInit()
		{
			return null;
		}

		protected bool Set(Component newAgent, IBlackboard newBlackboard)
		{
			if (!ReferenceEquals(newBlackboard, m_Blackboard))
				blackboard = newBlackboard;
			Component resolved = ResolveAgent(newAgent);
			if (agentType != null && resolved == null)
			{
				Debug.LogError("Task '" + name + "' needs an agent of type '" + agentType.Name + "' and found none on '" + (newAgent != null ? newAgent.name : "NULL") + "'");
				m_Initialized = false;
				return false;
			}
			if (m_Initialized && ReferenceEquals(resolved, m_Agent))
			{
				RegisterEventReceiver();
				return true;
			}
			m_Agent = resolved;
			string error = OnInit();
			if (error != null)
			{
				Error(error);
				return false;
			}
			m_Initialized = true;
			RegisterEventReceiver();
			return true;
		}

		void RegisterEventReceiver()
		{
			RouteAgentMessages();
			Graph graph = m_OwnerSystem as Graph;
			if (ReferenceEquals(graph, m_EventGraph))
				return;
			if (m_EventGraph != null)
				m_EventGraph.onCustomEvent -= OnGraphEvent;
			m_EventGraph = null;
			EventReceiverAttribute receiver = GetType().GetCustomAttribute<EventReceiverAttribute>(true);
			if (graph == null || receiver == null || Array.IndexOf(receiver.eventMessages, "OnCustomEvent") < 0)
				return;
			m_OnCustomEvent = GetType().GetMethod("OnCustomEvent", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(EventData) }, null);
			if (m_OnCustomEvent == null)
				return;
			m_EventGraph = graph;
			graph.onCustomEvent += OnGraphEvent;
		}

		// The engine's messages the task receives (OnTriggerEnter, OnCollisionEnter ...) reach it through its agent's MessageRouter.
		void RouteAgentMessages()
		{
			if (m_Agent == null || ReferenceEquals(m_RoutedAgent, m_Agent))
				return;
			EventReceiverAttribute receiver = GetType().GetCustomAttribute<EventReceiverAttribute>(true);
			if (receiver == null)
				return;
			m_RoutedAgent = m_Agent;
			foreach (string message in receiver.eventMessages)
			{
				MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (message == "OnCustomEvent" || method == null || method.GetParameters().Length != 1)
					continue;
				MessageRouter router = m_Agent.GetComponent<MessageRouter>();
				if (router == null)
					router = m_Agent.gameObject.AddComponent<MessageRouter>();
				router.Register(message, arg =>
				{
					if (isListening)
						method.Invoke(this, new[] { arg });
				});
			}
		}

		void OnGraphEvent(EventData eventData)
		{
			if (isListening)
				m_OnCustomEvent.Invoke(this, new object[] { eventData });
		}

		protected virtual bool isListening
		{
			get { return true; }
		}

		Component ResolveAgent(Component newAgent)
		{
			Type type = agentType;
			if (type == null || newAgent == null)
				return newAgent;
			if (type.IsInstanceOfType(newAgent))
				return newAgent;
			return newAgent.GetComponent(type);
		}

		protected void Error(string error)
		{
			m_Initialized = false;
			Debug.LogError("Task Error: '" + name + "': " + error);
		}

		protected virtual void SendEvent(EventData eventData)
		{
			if (m_OwningTask != null)
				m_OwningTask.SendEvent(eventData);
			else if (m_OwnerSystem != null)
				m_OwnerSystem.SendEvent(eventData);
		}

		protected Coroutine StartCoroutine(IEnumerator routine)
		{
			return MonoManager.current.StartCoroutine(routine);
		}

		protected float ownerElapsedTime
		{
			get { return m_OwnerSystem != null ? m_OwnerSystem.elapsedTime : Time.time; }
		}

		public override string ToString()
		{
			return info;
		}
	}
}
