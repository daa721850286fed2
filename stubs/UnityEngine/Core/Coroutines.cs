// Stand-in of the Unity engine: the player loop's coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Coroutines
	{
		enum Phase { Update, FixedUpdate, EndOfFrame }

		static readonly List<Coroutine> s_Running = new List<Coroutine>();

		internal static void Reset()
		{
			s_Running.Clear();
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			s_Running.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			while (!c.m_Done)
			{
				bool more;
				try
				{
					more = c.m_Routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
				}
				if (c.m_Done)
					return;
				if (!more)
				{
					Finish(c);
					return;
				}
				object current = c.m_Routine.Current;
				c.m_Current = current;
				c.m_YieldFrame = Time.frameCount;
				if (current is IEnumerator)
				{
					Coroutine child = Start(c.m_Owner, (IEnumerator)current, null);
					if (child.m_Done)
						continue;
					child.m_Parent = c;
					c.m_Child = child;
					c.m_Current = child;
					return;
				}
				if (current is Coroutine)
				{
					Coroutine other = (Coroutine)current;
					if (other.m_Done)
					{
						c.m_Current = null;
						return;
					}
					c.m_Child = other;
					if (other.m_Parent == null)
						other.m_Parent = c;
					return;
				}
				if (current is WaitForSeconds)
					c.m_WaitUntil = Time.time + ((WaitForSeconds)current).m_Seconds;
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.m_Done = true;
			s_Running.Remove(c);
			Coroutine parent = c.m_Parent;
			if (parent != null && !parent.m_Done && parent.m_Child == c)
			{
				parent.m_Child = null;
				parent.m_Current = null;
				Step(parent);
			}
		}

		static bool IsReady(Coroutine c, Phase phase)
		{
			if (c.m_Child != null)
				return false;
			object current = c.m_Current;
			if (current is WaitForFixedUpdate)
				return phase == Phase.FixedUpdate;
			if (current is WaitForEndOfFrame)
				return phase == Phase.EndOfFrame;
			if (phase != Phase.Update || c.m_YieldFrame == Time.frameCount)
				return false;
			if (current is WaitForSeconds)
				return Time.time >= c.m_WaitUntil;
			if (current is YieldInstruction)
				return !((YieldInstruction)current).keepWaitingInternal;
			return true;
		}

		static void Resume(Phase phase)
		{
			foreach (Coroutine c in s_Running.ToArray())
			{
				if (c.m_Done)
					continue;
				if (c.m_Owner == null)
				{
					Kill(c);
					continue;
				}
				if (IsReady(c, phase))
					Step(c);
			}
		}

		internal static void ResumeUpdate()
		{
			Resume(Phase.Update);
		}

		internal static void ResumeFixedUpdate()
		{
			Resume(Phase.FixedUpdate);
		}

		internal static void ResumeEndOfFrame()
		{
			Resume(Phase.EndOfFrame);
		}

		static void Kill(Coroutine c)
		{
			c.m_Done = true;
			s_Running.Remove(c);
			if (c.m_Child != null && c.m_Child.m_Parent == c)
				Kill(c.m_Child);
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in s_Running.ToArray())
			{
				if (c.m_Owner == owner && c.m_Routine == routine)
					Kill(c);
			}
		}

		internal static void Stop(MonoBehaviour owner, Coroutine routine)
		{
			if (routine != null && routine.m_Owner == owner)
				Kill(routine);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_Running.ToArray())
			{
				if (ReferenceEquals(c.m_Owner, owner))
					Kill(c);
			}
		}
	}

	internal static class Invokes
	{
		class Entry
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
			public float repeat;
		}

		static readonly List<Entry> s_Entries = new List<Entry>();

		internal static void Reset()
		{
			s_Entries.Clear();
		}

		internal static void Add(MonoBehaviour owner, string method, float delay, float repeat)
		{
			s_Entries.Add(new Entry { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
		}

		internal static void Cancel(MonoBehaviour owner, string method)
		{
			s_Entries.RemoveAll(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method));
		}

		internal static void Run()
		{
			foreach (Entry e in s_Entries.ToArray())
			{
				if (e.owner == null)
				{
					s_Entries.Remove(e);
					continue;
				}
				if (Time.time < e.time || !s_Entries.Contains(e))
					continue;
				if (e.repeat > 0f)
					e.time += e.repeat;
				else
					s_Entries.Remove(e);
				if (e.owner.gameObject.activeInHierarchy)
					Engine.CallMethod(e.owner, e.method, null);
			}
		}
	}
}
