// Replacement of NodeCanvas: ReflectedAction and ReflectedFunction, a method bound by reflection whose argument or result is a blackboard parameter.
using System;
using System.Reflection;

namespace NodeCanvas.Framework.Internal
{
	[Serializable]
	public abstract class ReflectedWrapper
	{
		public MethodInfo method;

		public abstract void Init(object instance);
	}

	[Serializable]
	public class ReflectedAction<T1> : ReflectedWrapper
	{
		public BBParameter<T1> p1 = new BBParameter<T1>();

		Action<T1> m_Call;

		public override void Init(object instance)
		{
			m_Call = (Action<T1>)Delegate.CreateDelegate(typeof(Action<T1>), method.IsStatic ? null : instance, method);
		}
	}

	[Serializable]
	public class ReflectedFunction<TResult> : ReflectedWrapper
	{
		public BBParameter<TResult> result = new BBParameter<TResult>();

		Func<TResult> m_Call;

		public override void Init(object instance)
		{
			m_Call = (Func<TResult>)Delegate.CreateDelegate(typeof(Func<TResult>), method.IsStatic ? null : instance, method);
		}
	}
}
