using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PlcTests : TestScene
	{
		[Fact]
		public void PLC_17_WaterTracking()
		{
			GameObject lake = new GameObject("Lake");
			lake.layer = Layers.LayerWater.ID;
			lake.transform.position = new Vector3(0f, -5f, 0f);
			BoxCollider lakeVolume = lake.AddComponent<BoxCollider>();
			lakeVolume.size = new Vector3(40f, 10f, 40f);
			lakeVolume.isTrigger = true;
			GameObject puddle = new GameObject("Shallows");
			puddle.transform.position = new Vector3(10f, 0f, 0f);
			BoxCollider shallows = puddle.AddComponent<BoxCollider>();
			shallows.size = new Vector3(4f, 1f, 4f);
			shallows.isTrigger = true;
			puddle.AddComponent<ShallowWater>();

			GameObject player = new GameObject("Player");
			player.transform.position = new Vector3(0f, 3f, 0f);
			ObjectEventDispatcher events = player.AddComponent<ObjectEventDispatcher>();
			Rigidbody body = player.AddComponent<Rigidbody>();
			body.isKinematic = true;
			ShallowWaterTracker shallowTracker = player.AddComponent<ShallowWaterTracker>();
			GameObject feet = new GameObject("Feet");
			feet.transform.SetParent(player.transform, false);
			feet.AddComponent<SphereCollider>().radius = 0.2f;
			feet.GetComponent<SphereCollider>().isTrigger = true;
			feet.AddComponent<ShallowWaterTrackerCollider>();
			WaterStateMonitor monitor = player.AddComponent<WaterStateMonitor>();
			monitor.WaterDepthSettings = new WaterDepth();
			monitor.MyWaterTracker = new WaterTracker();
			int entered = 0;
			int exited = 0;
			events.Subscribe<WaterStateMonitorEnterSubmergedEvent>(e => entered++);
			events.Subscribe<WaterStateMonitorExitSubmergedEvent>(e => exited++);

			Frames(3);
			Assert.Equal(WaterDepth.DepthZone.AboveAwater, monitor.GetDepthZone());
			Assert.True(monitor.GetIsSurfacePositionValid());
			Assert.Equal(0f, monitor.GetWaterSurfaceY(), 3);
			Assert.False(shallowTracker.IsInShallowWater());

			player.transform.position = new Vector3(0f, -0.6f, 0f);
			Frames(3);
			Assert.Equal(WaterDepth.DepthZone.Wading, monitor.GetDepthZone());
			Assert.Equal(0, entered);
			player.transform.position = new Vector3(0f, -3f, 0f);
			Frames(3);
			Assert.Equal(WaterDepth.DepthZone.SwimUnder, monitor.GetDepthZone());
			Assert.Equal(WaterTracker.Modes.InWaterTrackingSurface, monitor.MyWaterTracker.mode);
			Assert.Equal(1, entered);
			player.transform.position = new Vector3(0f, -1f, 0f);
			Frames(3);
			Assert.Equal(WaterDepth.DepthZone.Paddling, monitor.GetDepthZone());
			Assert.Equal(1, exited);

			player.transform.position = new Vector3(10f, 0.2f, 0f);
			Frames(3);
			Assert.True(shallowTracker.IsInShallowWater());
			Assert.True(shallowTracker.enabled);
			player.transform.position = new Vector3(30f, 3f, 0f);
			Frames(3);
			Assert.False(shallowTracker.IsInShallowWater());
			Assert.False(shallowTracker.enabled);
		}
	}
}
