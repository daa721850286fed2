// Replacement of ParadoxNotion: MonoManager, the one scene object that calls registered methods on the engine's Update, FixedUpdate and LateUpdate.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ParadoxNotion.Services
{
	public class MonoManager : MonoBehaviour
	{
		static MonoManager s_Current;

		readonly List<Action> m_UpdateMethods = new List<Action>();
		readonly List<Action> m_FixedUpdateMethods = new List<Action>();
		readonly List<Action> m_LateUpdateMethods = new List<Action>();

		public event Action onUpdate;
		public event Action onFixedUpdate;
		public event Action onLateUpdate;

		public static MonoManager current
		{
			get
			{
				if (s_Current == null)
				{
					s_Current = FindObjectOfType<MonoManager>();
					if (s_Current == null)
						s_Current = new GameObject("_MonoManager").AddComponent<MonoManager>();
				}
				return s_Current;
			}
		}

		public bool IsInitialising { get; private set; }

		public static void Create()
		{
			MonoManager m = current;
		}

		public static void AddUpdateMethod(Action method)
		{
			current.m_UpdateMethods.Add(method);
		}

		public static void RemoveUpdateMethod(Action method)
		{
			if (s_Current != null)
				s_Current.m_UpdateMethods.Remove(method);
		}

		public static void AddFixedUpdateMethod(Action method)
		{
			current.m_FixedUpdateMethods.Add(method);
		}

		public static void RemoveFixedUpdateMethod(Action method)
		{
			if (s_Current != null)
				s_Current.m_FixedUpdateMethods.Remove(method);
		}

		void Awake()
		{
			if (s_Current != null && s_Current != this)
			{
				Destroy(this);
				return;
			}
			s_Current = this;
			DontDestroyOnLoad(gameObject);
		}

		void Update()
		{
			Run(m_UpdateMethods);
			if (onUpdate != null)
				onUpdate();
		}

		void FixedUpdate()
		{
			Run(m_FixedUpdateMethods);
			if (onFixedUpdate != null)
				onFixedUpdate();
		}

		void LateUpdate()
		{
			Run(m_LateUpdateMethods);
			if (onLateUpdate != null)
				onLateUpdate();
		}

		static void Run(List<Action> methods)
		{
			foreach (Action method in methods.ToArray())
			{
				if (methods.Contains(method))
					method();
			}
		}

		void OnDestroy()
		{
			if (s_Current == this)
				s_Current = null;
		}
	}
}
