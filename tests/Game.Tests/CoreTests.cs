using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CoreTests : TestScene
	{
		[Fact]
		public void CORE_01_Singletons()
		{
			CPUStatsManager created = CPUStatsManager.instance;
			Assert.NotNull(created);
			Assert.Same(created, CPUStatsManager.instance);
			Assert.Equal("CPUStatsManager", created.gameObject.name);
			Assert.Equal("DontDestroyOnLoad", created.gameObject.scene.name);

			Assert.Null(InterpolationController.instance);
			InterpolationController placed = Add<InterpolationController>("Interpolation");
			Assert.Same(placed, InterpolationController.instance);
			Assert.True(InterpolationController.exists);
		}

		[Fact]
		public void CORE_05_TimerTimesOutAsTheEngineTicks()
		{
			Timer timer = new Timer { TimeLimit = 0.5f };
			timer.ResetAndStartTimer();
			bool timedOut = false;
			int frames = 0;
			while (!timedOut && frames < 100)
			{
				Engine.Tick();
				frames++;
				timedOut = timer.Update();
			}
			Assert.True(timedOut);
			Assert.InRange(frames, 30, 32);
			Assert.False(timer.IsRunning());
			Assert.False(timer.Update());
		}
	}
}
