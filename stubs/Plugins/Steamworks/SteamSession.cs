// Stand-in for the Steam client a run talks to: not running unless a test starts it; its state lives as long as the run's objects.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
	internal sealed class SteamSession
	{
		static SteamSession s_Current;

		// Destroyed with the engine's other objects when a run ends (Engine.Reset), which ends this session.
		readonly GameObject m_Host;
		readonly List<Action> m_Pending = new List<Action>();
		ulong m_LastCall;

		internal bool running;
		internal bool initialised;
		internal AppId_t launchedApp;
		internal string gameLanguage = string.Empty;
		internal bool statsReceived;
		internal readonly HashSet<uint> installedDlc = new HashSet<uint>();
		internal readonly List<object> callbacks = new List<object>();
		internal readonly List<object> callResults = new List<object>();
		internal readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
		internal readonly Dictionary<ulong, byte[]> reads = new Dictionary<ulong, byte[]>();
		internal readonly Dictionary<string, int> stats = new Dictionary<string, int>();
		internal readonly Dictionary<string, bool> achievements = new Dictionary<string, bool>();
		internal readonly List<string> unstoredAchievements = new List<string>();
		internal readonly Dictionary<string, string> richPresence = new Dictionary<string, string>();

		SteamSession()
		{
			m_Host = new GameObject("Steam");
			m_Host.hideFlags = HideFlags.HideAndDontSave;
			UnityEngine.Object.DontDestroyOnLoad(m_Host);
		}

		/// <summary>The run's session, or null before anything of this run touched Steam.</summary>
		internal static SteamSession Current
		{
			get { return s_Current != null && s_Current.m_Host != null ? s_Current : null; }
		}

		internal static SteamSession Get()
		{
			if (Current == null)
				s_Current = new SteamSession();
			return s_Current;
		}

		/// <summary>The session once SteamAPI.Init has succeeded, else null: the interfaces answer only then.</summary>
		internal static SteamSession Initialised
		{
			get
			{
				SteamSession session = Current;
				return session != null && session.initialised ? session : null;
			}
		}

		internal SteamAPICall_t NextCall()
		{
			return new SteamAPICall_t(++m_LastCall);
		}

		internal void Post<T>(T data) where T : struct
		{
			m_Pending.Add(() =>
			{
				foreach (object callback in callbacks.ToArray())
					(callback as Callback<T>)?.Deliver(data);
			});
		}

		internal void PostResult<T>(SteamAPICall_t call, T data) where T : struct
		{
			m_Pending.Add(() =>
			{
				foreach (object result in callResults.ToArray())
					(result as CallResult<T>)?.Deliver(call, data);
			});
		}

		internal void RunCallbacks()
		{
			Action[] ready = m_Pending.ToArray();
			m_Pending.Clear();
			foreach (Action action in ready)
				action();
		}
	}
}
