// Replacement of NodeCanvas: CheckCSharpEvent<T> and CheckStaticCSharpEvent<T>, true once when a C# event of the agent (or of a type) is raised, saving its value.
using System;
using System.Reflection;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Conditions
{
	[Category("✫ Reflected/Events")]
	public class CheckCSharpEvent<T> : ConditionTask
	{
		public Type targetType;
		public string eventName;
		[BlackboardOnly]
		public BBParameter<T> saveAs;

		EventInfo m_Event;
		Delegate m_Handler;
		object m_Target;

		public override Type agentType
		{
			get { return targetType ?? typeof(UnityEngine.Component); }
		}

		protected override string info
		{
			get { return (targetType != null ? targetType.Name : "NULL") + "." + eventName; }
		}

		protected override string OnInit()
		{
			if (targetType == null || string.IsNullOrEmpty(eventName))
				return "No Event Selected";
			m_Event = targetType.GetEvent(eventName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m_Event == null)
				return "Event '" + eventName + "' not found on '" + targetType.Name + "'";
			return null;
		}

		protected override void OnEnable()
		{
			if (m_Event == null)
				return;
			m_Target = agent;
			m_Handler = Delegate.CreateDelegate(m_Event.EventHandlerType, this, GetType().GetMethod("Raised", BindingFlags.Instance | BindingFlags.NonPublic));
			m_Event.AddEventHandler(m_Target, m_Handler);
		}

		protected override void OnDisable()
		{
			if (m_Event != null && m_Handler != null)
				m_Event.RemoveEventHandler(m_Target, m_Handler);
			m_Handler = null;
			m_Target = null;
		}

		void Raised(T value)
		{
			saveAs.value = value;
			YieldReturn(true);
		}

		protected override bool OnCheck()
		{
			return false;
		}
	}

	[Category("✫ Reflected/Events")]
	public class CheckStaticCSharpEvent<T> : ConditionTask
	{
		public Type targetType;
		public string eventName;
		[BlackboardOnly]
		public BBParameter<T> saveAs;

		EventInfo m_Event;
		Delegate m_Handler;

		protected override string info
		{
			get { return (targetType != null ? targetType.Name : "NULL") + "." + eventName; }
		}

		protected override string OnInit()
		{
			if (targetType == null || string.IsNullOrEmpty(eventName))
				return "No Event Selected";
			m_Event = targetType.GetEvent(eventName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (m_Event == null)
				return "Static event '" + eventName + "' not found on '" + targetType.Name + "'";
			return null;
		}

		protected override void OnEnable()
		{
			if (m_Event == null)
				return;
			m_Handler = Delegate.CreateDelegate(m_Event.EventHandlerType, this, GetType().GetMethod("Raised", BindingFlags.Instance | BindingFlags.NonPublic));
			m_Event.AddEventHandler(null, m_Handler);
		}

		protected override void OnDisable()
		{
			if (m_Event != null && m_Handler != null)
				m_Event.RemoveEventHandler(null, m_Handler);
			m_Handler = null;
		}

		void Raised(T value)
		{
			saveAs.value = value;
			YieldReturn(true);
		}

		protected override bool OnCheck()
		{
			return false;
		}
	}
}
