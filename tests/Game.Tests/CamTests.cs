using NodeCanvas.StateMachines;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CamTests : TestScene
	{
		[Fact]
		public void CAM_06_ScreenScaleModifiers()
		{
			Camera view = Add<Camera>("Main Camera");
			CameraScreenScale screenScale = view.gameObject.AddComponent<CameraScreenScale>();
			Matrix4x4 plain = view.projectionMatrix;
			CameraScreenScaleModifier mirror = ScriptableObject.CreateInstance<CameraScreenScaleModifier>();
			mirror.Scale = new Vector3(-1f, 1f, 1f);
			CameraScreenScaleModifier zoom = ScriptableObject.CreateInstance<CameraScreenScaleModifier>();
			zoom.Scale = new Vector3(1.5f, 1.5f, 1f);
			Frames(1);

			screenScale.Apply(mirror);
			screenScale.Apply(zoom);
			bool invertedWhileRendering = false;
			Camera.onPostRender += cam => invertedWhileRendering = GL.invertCulling;
			view.Render();
			Assert.Equal(-1.5f * plain.m00, view.projectionMatrix.m00, 4);
			Assert.Equal(1.5f * plain.m11, view.projectionMatrix.m11, 4);
			Assert.True(invertedWhileRendering);
			Assert.False(GL.invertCulling);

			screenScale.Remove(mirror);
			view.Render();
			Assert.Equal(1.5f * plain.m00, view.projectionMatrix.m00, 4);
			Assert.False(invertedWhileRendering);
			Assert.True(screenScale.enabled);
			screenScale.Remove(zoom);
			Assert.False(screenScale.enabled);
			view.Render();
			Assert.Equal(plain.m00, view.projectionMatrix.m00, 4);
			Assert.Equal(plain.m11, view.projectionMatrix.m11, 4);
		}

		[Fact]
		public void CAM_08_ObjectKeptAtItsParentWithAFixedZ()
		{
			Transform player = new GameObject("Player").transform;
			GameObject shadow = new GameObject("Shadow");
			shadow.transform.SetParent(player);
			shadow.AddComponent<FixedZPosition>().ZPosition = 5f;
			player.position = new Vector3(3f, 2f, -1f);
			Frames(1);
			Assert.Equal(new Vector3(3f, 2f, 5f), shadow.transform.position);
		}

		internal static CameraManager MainCamera(params CameraManager.PlayerCameraPair[] playerCameras)
		{
			GameObject main = new GameObject("Main Camera");
			main.SetActive(false);
			main.AddComponent<Camera>();
			main.AddComponent<CameraScreenScale>().enabled = false;
			main.AddComponent<ThreeEyedGames.DecaliciousRenderer>();
			CameraShakeManager shake = main.AddComponent<CameraShakeManager>();
			shake.ShakePresets = new System.Collections.Generic.List<CameraShakeManager.CameraShakeParams> {
				new CameraShakeManager.CameraShakeParams("Default", AnimationCurve.Constant(0f, 1f, 1f), 0.5f, 0.5f) };
			CameraManager manager = main.AddComponent<CameraManager>();
			manager.DefaultTransitionIn = Add<TransitionCamera>("Cut");
			manager.PlayerCameras.AddRange(playerCameras);
			main.SetActive(true);
			return manager;
		}

		[Fact]
		public void CAM_01_SituationalCameraAndPresetShake()
		{
			CameraManager manager = MainCamera();
			GameObject main = manager.gameObject;
			CameraShakeManager shake = manager.ShakeManager;
			GameCamera boss = Add<GameCamera>("Boss camera");
			boss.transform.position = new Vector3(0f, 10f, -5f);
			Frames(1);

			manager.ActivateCamera(boss);
			Frames(1);
			Assert.Contains(boss, manager.ActiveSituationalCameras);
			Assert.Equal(boss.transform.position, main.transform.position);

			manager.TriggerCameraShake(ECameraShakePreset.Default);
			Frames(1);
			Assert.Equal(10.5f, main.transform.position.y, 3);
			Seconds(0.6f);
			Assert.False(shake.IsActive());
			Assert.Equal(boss.transform.position, main.transform.position);
		}

		[Fact]
		public void CAM_07_GraphLimitsTheViewToUIAndPlayerThenRestoresIt()
		{
			CameraManager manager = MainCamera();
			manager.Camera.cullingMask = ~0;
			FSMOwner show = Add<FSMOwner>("Cutscene start");
			FSM start = new FSM();
			start.AddActionState("UI only").AddAction(new NodeCanvas.Tasks.Actions.SetFullscreenUICameraCullingMask { Enabled = true });
			show.behaviour = start;
			Frames(2);
			Assert.Equal(Layers.LayerUI.Mask | Layers.LayerPlayer.Mask, manager.Camera.cullingMask);

			FSMOwner hide = Add<FSMOwner>("Cutscene end");
			FSM end = new FSM();
			end.AddActionState("Everything").AddAction(new NodeCanvas.Tasks.Actions.SetFullscreenUICameraCullingMask { Enabled = false });
			hide.behaviour = end;
			Frames(2);
			Assert.Equal(~0, manager.Camera.cullingMask);
		}
		[Fact]
		public void CAM_04_TriggerZoneAddsItsTargetsWhileThePlayerIsInside()
		{
			GameObject view = new GameObject("Main Camera");
			view.SetActive(false);
			view.AddComponent<Camera>();
			Com.LuisPedroFonseca.ProCamera2D.ProCamera2D camera2D = view.AddComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>();
			view.SetActive(true);
			Transform player = new GameObject("Player").transform;
			camera2D.AddCameraTarget(player);
			Transform boss = new GameObject("Boss").transform;
			boss.position = new Vector3(14f, 0f, 0f);

			GameObject arena = new GameObject("Boss arena zone");
			arena.SetActive(false);
			arena.transform.position = new Vector3(10f, 0f, 0f);
			arena.transform.localScale = new Vector3(4f, 4f, 1f);
			ProCamera2DTriggerCameraTargets zone = arena.AddComponent<ProCamera2DTriggerCameraTargets>();
			zone.UseTargetsMidPoint = false;
			zone.TriggerTarget = player;
			zone.Targets = new[] { boss };
			zone.TransitionTime = 0.5f;
			arena.SetActive(true);
			Frames(2);
			Assert.Null(camera2D.GetCameraTarget(boss));

			player.position = new Vector3(9f, 0f, 0f);
			Frames(2);
			Assert.NotNull(camera2D.GetCameraTarget(boss));

			player.position = Vector3.zero;
			Seconds(1f);
			Assert.DoesNotContain(camera2D.CameraTargets, target => target.TargetTransform == boss);
			Assert.Single(camera2D.CameraTargets);
		}
		[Fact]
		public void CAM_03_FocusTriggerFollowsThePlayerNotTheCameraTargets()
		{
			PlayerLogic player = TestPlayer.Build(Vector3.zero);
			GameObject view = new GameObject("Main Camera");
			view.SetActive(false);
			view.AddComponent<Camera>();
			Com.LuisPedroFonseca.ProCamera2D.ProCamera2D camera2D = view.AddComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>();
			view.SetActive(true);
			Transform chest = new GameObject("Chest").transform;

			GameObject nook = new GameObject("Chest nook");
			nook.SetActive(false);
			nook.transform.position = new Vector3(10f, 0f, 0f);
			nook.transform.localScale = new Vector3(4f, 4f, 1f);
			ProCamera2DTriggerCameraTargets zone = nook.AddComponent<ProCamera2DTriggerCameraTargets>();
			zone.Targets = new[] { chest };
			nook.AddComponent<ProCamera2DFocusTriggerOnPlayer>();
			nook.SetActive(true);
			Frames(2);
			Assert.False(zone.UseTargetsMidPoint);
			Assert.Same(player.transform, zone.TriggerTarget);

			player.transform.position = new Vector3(11f, 0f, 0f);
			Frames(2);
			Assert.NotNull(camera2D.GetCameraTarget(chest));
		}

		[Fact]
		public void CAM_02_LevelCameraFollowsThePlayerHoldsOnDeathAndSnapsOnTeleport()
		{
			PlayerLogic player = TestPlayer.Build(Vector3.zero);
			player.GetComponent<Rigidbody>().useGravity = false;
			GameObject rig = new GameObject("Level camera rig");
			GameObject view = new GameObject("Level camera");
			view.SetActive(false);
			view.transform.SetParent(rig.transform, false);
			view.transform.position = new Vector3(0f, 0f, -20f);
			view.AddComponent<Camera>();
			view.AddComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>();
			Level2DCamera level = view.AddComponent<Level2DCamera>();
			level.FakeTarget = new GameObject("Fake target").transform;
			view.SetActive(true);
			CameraManager manager = MainCamera(new CameraManager.PlayerCameraPair { Type = PlayerCameraTypes.Scene2D, Camera = level });
			Frames(1);
			Assert.Same(rig.transform, level.FakeTarget.parent);

			manager.SwitchToPlayerCamera(PlayerCameraTypes.Scene2D);
			Frames(1);
			Assert.Same(level, manager.CurrentPlayerCamera);
			Assert.Equal(new Vector3(0f, 4.5f, -20f), manager.transform.position);
			player.transform.position = new Vector3(10f, 0f, 0f);
			Seconds(2f);
			Assert.InRange(manager.transform.position.x, 9.5f, 10.01f);

			player.transform.position = new Vector3(60f, 2f, 0f);
			EventDispatcher<PlayerTeleportedEvent>.Dispatch();
			Assert.Equal(new Vector3(60f, 6.5f, -20f), view.transform.position);
			Assert.True(Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.TransitionsEnabled);

			EventDispatcher<PlayerKilledEvent>.Dispatch();
			player.transform.position = new Vector3(62f, -20f, 0f);
			Seconds(1f);
			Assert.Equal(60f, manager.transform.position.x, 2);
			Assert.True(manager.transform.position.y >= 6.5f);
			Assert.Same(level.FakeTarget, Assert.Single(Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.CameraTargets).TargetTransform);
		}

		[Fact]
		public void CAM_05_HubCameraFollowsIsLockedByAVolumeAndLooksAtATargetOnCue()
		{
			PlayerLogic player = TestPlayer.Build(Vector3.zero);
			player.GetComponent<Rigidbody>().useGravity = false;
			OverworldCamera hub = Add<OverworldCamera>("Hub camera");
			hub.InterpolationStrength = 30f;
			CameraManager manager = MainCamera(new CameraManager.PlayerCameraPair { Type = PlayerCameraTypes.Scene3D, Camera = hub });
			GameObject shrine = new GameObject("Shrine camera volume");
			shrine.SetActive(false);
			shrine.transform.position = new Vector3(30f, 0f, 0f);
			shrine.layer = Layers.LayerOnlyCollidesWithPlayer.ID;
			BoxCollider volume = shrine.AddComponent<BoxCollider>();
			volume.isTrigger = true;
			volume.size = new Vector3(10f, 4f, 10f);
			OverworldCameraTriggerBoundaries locked = shrine.AddComponent<OverworldCameraTriggerBoundaries>();
			locked.LockX = locked.LockY = locked.LockZ = true;
			locked.Interpolates = false;
			shrine.SetActive(true);
			Transform statue = new GameObject("Statue").transform;
			statue.position = new Vector3(0f, 5f, 40f);
			Vector3 back = new Vector3(20f * Mathf.Sin(45f * Mathf.Deg2Rad), -7.5f, 20f * Mathf.Cos(45f * Mathf.Deg2Rad));
			Frames(1);

			manager.SwitchToPlayerCamera(PlayerCameraTypes.Scene3D);
			Frames(1);
			Assert.Same(hub, manager.CurrentPlayerCamera);
			Assert.True(Vector3.Distance(-back, manager.transform.position) < 0.01f);
			Assert.True(Quaternion.Angle(Quaternion.Euler(30f, 45f, 0f), manager.transform.rotation) < 0.1f);
			player.transform.position = new Vector3(5f, 0f, 0f);
			Seconds(0.5f);
			Assert.True(Vector3.Distance(new Vector3(5f, 0f, 0f) - back, manager.transform.position) < 0.05f);

			player.transform.position = new Vector3(28f, 0f, 1f);
			Frames(3);
			Vector3 held = manager.transform.position;
			Assert.True(Vector3.Distance(new Vector3(28f, 0f, 1f) - back, held) > 1f);
			player.transform.position = new Vector3(32f, 1f, -2f);
			Frames(3);
			Assert.True(Vector3.Distance(held, manager.transform.position) < 0.01f);

			FSM cue = new FSM();
			cue.AddActionState("Look at statue").AddAction(new NodeCanvas.Tasks.Actions.OverworldCamLookAt { Target = statue, Parameters = new TweenParams { Duration = 0.5f }, IgnoreBoundaries = true });
			Add<FSMOwner>("Statue cutscene").behaviour = cue;
			Seconds(1f);
			Assert.True(Vector3.Distance(statue.position - back, manager.transform.position) < 0.05f);
		}
	}
}
