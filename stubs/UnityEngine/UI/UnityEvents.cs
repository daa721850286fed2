// Stand-in of the Unity engine: UnityEngine.Events, UnityEvent and UnityAction with persistent and runtime listeners.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public enum PersistentListenerMode { EventDefined = 0, Void = 1, Object = 2, Int = 3, Float = 4, String = 5, Bool = 6 }

	public enum UnityEventCallState { Off = 0, EditorAndRuntime = 1, RuntimeOnly = 2 }

	[Serializable]
	public class ArgumentCache
	{
		public Object m_ObjectArgument;
		public string m_ObjectArgumentAssemblyTypeName;
		public int m_IntArgument;
		public float m_FloatArgument;
		public string m_StringArgument;
		public bool m_BoolArgument;
	}

	[Serializable]
	public class PersistentCall
	{
		public Object m_Target;
		public string m_MethodName;
		public PersistentListenerMode m_Mode = PersistentListenerMode.EventDefined;
		public ArgumentCache m_Arguments = new ArgumentCache();
		public UnityEventCallState m_CallState = UnityEventCallState.RuntimeOnly;

		internal void Invoke(object[] eventArgs)
		{
			if (m_Target == null || string.IsNullOrEmpty(m_MethodName) || m_CallState == UnityEventCallState.Off)
				return;
			object[] args;
			switch (m_Mode)
			{
				case PersistentListenerMode.Void: args = new object[0]; break;
				case PersistentListenerMode.Object: args = new object[] { m_Arguments.m_ObjectArgument }; break;
				case PersistentListenerMode.Int: args = new object[] { m_Arguments.m_IntArgument }; break;
				case PersistentListenerMode.Float: args = new object[] { m_Arguments.m_FloatArgument }; break;
				case PersistentListenerMode.String: args = new object[] { m_Arguments.m_StringArgument }; break;
				case PersistentListenerMode.Bool: args = new object[] { m_Arguments.m_BoolArgument }; break;
				default: args = eventArgs; break;
			}
			MethodInfo method = Find(m_Target.GetType(), args);
			if (method == null)
			{
				PropertyInfo property = args.Length == 1 ? m_Target.GetType().GetProperty(m_MethodName.StartsWith("set_") ? m_MethodName.Substring(4) : m_MethodName) : null;
				if (property != null && property.CanWrite)
					property.SetValue(m_Target, args[0]);
				return;
			}
			try
			{
				method.Invoke(m_Target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		MethodInfo Find(Type type, object[] args)
		{
			foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (m.Name != m_MethodName)
					continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length != args.Length)
					continue;
				bool match = true;
				for (int i = 0; i < ps.Length; i++)
				{
					if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i]))
						match = false;
				}
				if (match)
					return m;
			}
			return null;
		}
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField]
		List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		[NonSerialized]
		List<Delegate> m_Listeners = new List<Delegate>();

		List<Delegate> listeners
		{
			get
			{
				if (m_Listeners == null)
					m_Listeners = new List<Delegate>();
				return m_Listeners;
			}
		}

		internal List<PersistentCall> persistentCalls
		{
			get
			{
				if (m_PersistentCalls == null)
					m_PersistentCalls = new List<PersistentCall>();
				return m_PersistentCalls;
			}
		}

		protected void AddDelegate(Delegate call)
		{
			if (call != null)
				listeners.Add(call);
		}

		protected void InvokeAll(object[] args, Action<Delegate> call)
		{
			foreach (PersistentCall p in persistentCalls.ToArray())
				p.Invoke(args);
			foreach (Delegate d in listeners.ToArray())
				call(d);
		}

		public void RemoveAllListeners()
		{
			listeners.Clear();
		}

		public override string ToString()
		{
			return base.ToString() + " " + GetType().FullName;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			AddDelegate(call);
		}

		public void Invoke()
		{
			InvokeAll(new object[0], d => ((UnityAction)d)());
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			AddDelegate(call);
		}

		public void Invoke(T0 arg0)
		{
			InvokeAll(new object[] { arg0 }, d => ((UnityAction<T0>)d)(arg0));
		}
	}
}
