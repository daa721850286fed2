using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// What a scene would hold, built in code: each test starts from an empty engine, as a new run of the game.
	public abstract class TestScene : IDisposable
	{
		static readonly List<string> s_Errors = new List<string>();
		static List<FieldInfo> s_SingletonStatics;
		static List<FieldInfo> s_ReplaceableSearchDone;
		static List<System.Collections.IList> s_EventSubscribers;
		static List<KeyValuePair<FieldInfo, Type>> s_PlainSingletons;

		protected TestScene()
		{
			Engine.Reset();
			ProjectSettings.Apply();
			ResetSingletonStatics();
			ResetGlobalEvents();
			s_Errors.Clear();
			Application.logMessageReceived -= RecordError;
			Application.logMessageReceived += RecordError;
		}

		// A test fails when the game logs an exception or error while it runs, as it would show in the editor's console.
		static void RecordError(string condition, string stackTrace, LogType type)
		{
			if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
				s_Errors.Add(type + ": " + condition);
		}

		public virtual void Dispose()
		{
			Application.logMessageReceived -= RecordError;
			Assert.True(s_Errors.Count == 0, string.Join("\n", s_Errors));
		}

		// A new run starts with no global event subscribers and fresh plain C# singletons (the pause count among them).
		static void ResetGlobalEvents()
		{
			if (s_EventSubscribers == null)
			{
				s_EventSubscribers = new List<System.Collections.IList>();
				s_PlainSingletons = new List<KeyValuePair<FieldInfo, Type>>();
				foreach (Type t in typeof(EventParams).Assembly.GetTypes())
				{
					if (typeof(EventParams).IsAssignableFrom(t) && !t.ContainsGenericParameters)
					{
						FieldInfo f = typeof(EventDispatcher<>).MakeGenericType(t).GetField("mSubscribers", BindingFlags.Static | BindingFlags.NonPublic);
						s_EventSubscribers.Add((System.Collections.IList)f.GetValue(null));
					}
					Type b = t.BaseType;
					if (b != null && b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Singleton<>) && !t.IsAbstract)
						s_PlainSingletons.Add(new KeyValuePair<FieldInfo, Type>(b.GetField("mInstance", BindingFlags.Static | BindingFlags.NonPublic), t));
				}
			}
			foreach (System.Collections.IList subscribers in s_EventSubscribers)
				subscribers.Clear();
			foreach (KeyValuePair<FieldInfo, Type> singleton in s_PlainSingletons)
				singleton.Key.SetValue(null, Activator.CreateInstance(singleton.Value));
		}

		// The scene singletons remember their instance (and that it was destroyed) in statics, which a new run starts without.
		static void ResetSingletonStatics()
		{
			if (s_SingletonStatics == null)
			{
				s_SingletonStatics = new List<FieldInfo>();
				s_ReplaceableSearchDone = new List<FieldInfo>();
				HashSet<Type> bases = new HashSet<Type>();
				foreach (Type t in typeof(MonoBehaviourSingleton<>).Assembly.GetTypes())
				{
					for (Type b = t.BaseType; b != null; b = b.BaseType)
					{
						if (b.IsGenericType && !b.ContainsGenericParameters && b.GetGenericTypeDefinition() == typeof(ReplaceableDestroyableMonoBehaviourSingleton<>) && bases.Add(b))
							s_ReplaceableSearchDone.Add(b.BaseType.GetField("mDoneSearch", BindingFlags.Static | BindingFlags.NonPublic));
						else if (b.IsGenericType && !b.ContainsGenericParameters && b.Name.Contains("MonoBehaviourSingleton") && bases.Add(b))
						{
							foreach (FieldInfo f in b.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
							{
								if (!f.IsInitOnly && !f.IsLiteral)
									s_SingletonStatics.Add(f);
							}
						}
					}
				}
			}
			foreach (FieldInfo f in s_SingletonStatics)
				f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			// A replaceable singleton's class constructor marks it searched, so that it is never looked up lazily.
			foreach (FieldInfo f in s_ReplaceableSearchDone)
				f.SetValue(null, true);
		}

		protected static T Add<T>(string name) where T : Component
		{
			return new GameObject(name).AddComponent<T>();
		}

		// An attack volume at the position, started by its attacker; a test fires it with PerformAttack.
		protected static Attack AttackAt(string name, Vector3 position)
		{
			GameObject holder = new GameObject(name);
			holder.SetActive(false);
			holder.transform.position = position;
			holder.layer = Layers.LayerAttack.ID;
			holder.AddComponent<BoxCollider>();
			Attack attack = holder.AddComponent<Attack>();
			holder.AddComponent<Attacker>();
			holder.SetActive(true);
			return attack;
		}

		protected static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
				Engine.Tick();
		}

		protected static void Seconds(float seconds)
		{
			Frames(Mathf.CeilToInt(seconds * 60f));
		}
	}
}
