using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// What a scene would hold, built in code: each test starts from an empty engine.
	public abstract class TestScene
	{
		protected TestScene()
		{
			Engine.Reset();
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
