using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// What a scene would hold, built in code: each test starts from an empty engine, as a new run of the game.
	public abstract class TestScene
	{
		static List<FieldInfo> s_SingletonStatics;

		protected TestScene()
		{
			Engine.Reset();
			ResetSingletonStatics();
		}

		// The scene singletons remember their instance (and that it was destroyed) in statics, which a new run starts without.
		static void ResetSingletonStatics()
		{
			if (s_SingletonStatics == null)
			{
				s_SingletonStatics = new List<FieldInfo>();
				HashSet<Type> bases = new HashSet<Type>();
				foreach (Type t in typeof(MonoBehaviourSingleton<>).Assembly.GetTypes())
				{
					for (Type b = t.BaseType; b != null; b = b.BaseType)
					{
						if (b.IsGenericType && !b.ContainsGenericParameters && b.Name.Contains("MonoBehaviourSingleton") && bases.Add(b))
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
		}

		protected static T Add<T>(string name) where T : Component
		{
			return new GameObject(name).AddComponent<T>();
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
