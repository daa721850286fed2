// Replacement of ParadoxNotion: MessageRouter, the component that hands the engine's messages of its GameObject to listening graphs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ParadoxNotion.Services
{
	public class MessageRouter : MonoBehaviour
	{
		readonly Dictionary<string, List<Action<object>>> m_Listeners = new Dictionary<string, List<Action<object>>>();

		public void Register(string message, Action<object> callback)
		{
			List<Action<object>> list;
			if (!m_Listeners.TryGetValue(message, out list))
			{
				list = new List<Action<object>>();
				m_Listeners[message] = list;
			}
			if (!list.Contains(callback))
				list.Add(callback);
		}

		void OnTriggerEnter(Collider other)
		{
			Dispatch("OnTriggerEnter", other);
		}

		void OnCollisionEnter(Collision collision)
		{
			Dispatch("OnCollisionEnter", collision);
		}

		public void Dispatch(string message, object arg)
		{
			List<Action<object>> list;
			if (!m_Listeners.TryGetValue(message, out list))
				return;
			foreach (Action<object> callback in list.ToArray())
				callback(arg);
		}
	}
}
