// Replacement of Steamworks.NET: Callback<T> and CallResult<T>, fired by SteamAPI.RunCallbacks once Steam is running and initialised.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public sealed class Callback<T> : IDisposable where T : struct
	{
		public delegate void DispatchDelegate(T param);

		DispatchDelegate m_Func;

		public bool IsRegistered { get; private set; }

		public Callback(DispatchDelegate func)
		{
			Register(func);
		}

		public static Callback<T> Create(DispatchDelegate func)
		{
			return new Callback<T>(func);
		}

		public void Register(DispatchDelegate func)
		{
			if (func == null)
				throw new ArgumentNullException("func");
			m_Func = func;
			if (!IsRegistered)
				SteamSession.Get().callbacks.Add(this);
			IsRegistered = true;
		}

		public void Unregister()
		{
			SteamSession session = SteamSession.Current;
			if (session != null)
				session.callbacks.Remove(this);
			IsRegistered = false;
		}

		internal void Deliver(T param)
		{
			if (m_Func != null)
				m_Func(param);
		}

		public void Dispose()
		{
			Unregister();
			m_Func = null;
		}
	}

	public sealed class CallResult<T> : IDisposable where T : struct
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);

		APIDispatchDelegate m_Func;
		SteamAPICall_t m_hAPICall = SteamAPICall_t.Invalid;

		public CallResult(APIDispatchDelegate func = null)
		{
			m_Func = func;
		}

		public static CallResult<T> Create(APIDispatchDelegate func = null)
		{
			return new CallResult<T>(func);
		}

		public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
		{
			if (func != null)
				m_Func = func;
			if (m_Func == null)
				throw new Exception("CallResult function was null, you must either set it in the CallResult Constructor or via Set()");
			m_hAPICall = hAPICall;
			List<object> active = SteamSession.Get().callResults;
			if (!active.Contains(this))
				active.Add(this);
		}

		internal void Deliver(SteamAPICall_t hAPICall, T param)
		{
			if (m_hAPICall != hAPICall)
				return;
			Cancel();
			m_Func(param, false);
		}

		public void Cancel()
		{
			m_hAPICall = SteamAPICall_t.Invalid;
			SteamSession session = SteamSession.Current;
			if (session != null)
				session.callResults.Remove(this);
		}

		public void Dispose()
		{
			Cancel();
			m_Func = null;
		}
	}
}
