using System.Collections.Generic;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LvlTests : TestScene
	{
		[Fact]
		public void LVL_01_LevelEventTasks()
		{
			FSMOwner lever = Add<FSMOwner>("Plunger lever");
			FSM leverGraph = new FSM();
			ActionState idle = leverGraph.AddActionState("Idle");
			ActionState pulled = leverGraph.AddActionState("Pulled");
			pulled.AddAction(new DispatchToggleSwitchActivated { SwitchId = 3 });
			idle.AddTransition(pulled, new CheckPlungerActivated { PlungerID = 7 });
			pulled.AddTransition(idle);
			lever.behaviour = leverGraph;

			FSMOwner door = Add<FSMOwner>("Switch door");
			FSM doorGraph = new FSM();
			ActionState closed = doorGraph.AddActionState("Closed");
			closed.AddAction(new WaitForToggleSwitchActivated { SwitchId = 3 });
			ActionState open = doorGraph.AddActionState("Open");
			open.AddAction(new WaitForGemCollected { GemId = 1 });
			closed.AddTransition(open);
			door.behaviour = doorGraph;
			Frames(1);

			EventDispatcher<PlungerActivated>.Dispatch(new PlungerActivated(5));
			EventDispatcher<ToggleSwitchActivated>.Dispatch(new ToggleSwitchActivated(4));
			Frames(2);
			Assert.Equal("Idle", lever.currentRootStateName);
			Assert.Equal("Closed", door.currentRootStateName);

			EventDispatcher<PlungerActivated>.Dispatch(new PlungerActivated(7));
			Frames(2);
			Assert.Equal("Pulled", lever.previousRootStateName);
			Assert.Equal("Open", door.currentRootStateName);
		}

		[Fact]
		public void LVL_04_CheckpointAndLevelResetEvents()
		{
			SpawnPoint first = Add<SpawnPoint>("Checkpoint 1");
			SpawnPoint second = Add<SpawnPoint>("Checkpoint 2");
			FSMOwner owner = Add<FSMOwner>("Checkpoint 2 flag");
			Blackboard blackboard = owner.gameObject.AddComponent<Blackboard>();
			blackboard.AddVariable<SpawnPoint>("Loaded", null);
			FSM fsm = new FSM();
			ActionState lowered = fsm.AddActionState("Lowered");
			lowered.AddAction(new WaitForPlayerSetCheckpointEvent { Checkpoint = second });
			ActionState raised = fsm.AddActionState("Raised");
			ActionState respawned = fsm.AddActionState("Respawned");
			lowered.AddTransition(raised);
			raised.AddTransition(respawned, new CheckPlayerResetToCheckpointEvent { Checkpoint = second, StoreLoadedCheckpoint = new BBParameter<SpawnPoint> { name = "Loaded" } });
			respawned.AddTransition(lowered, new CheckLevelResetEvent());
			owner.behaviour = fsm;
			Frames(1);

			EventDispatcher<PlayerSetCheckpointEvent>.Dispatch(new PlayerSetCheckpointEvent { Checkpoint = first });
			Frames(1);
			Assert.Equal("Lowered", owner.currentRootStateName);
			EventDispatcher<PlayerSetCheckpointEvent>.Dispatch(new PlayerSetCheckpointEvent { Checkpoint = second });
			Frames(1);
			Assert.Equal("Raised", owner.currentRootStateName);

			EventDispatcher<PlayerResetToCheckpointEvent>.Dispatch(new PlayerResetToCheckpointEvent { Checkpoint = first, IsResetTo = true });
			Frames(1);
			Assert.Equal("Raised", owner.currentRootStateName);
			Assert.Same(first, blackboard.GetVariable<SpawnPoint>("Loaded").value);
			EventDispatcher<PlayerResetToCheckpointEvent>.Dispatch(new PlayerResetToCheckpointEvent { Checkpoint = second, IsResetTo = true });
			Frames(1);
			Assert.Equal("Respawned", owner.currentRootStateName);
			Assert.Same(second, blackboard.GetVariable<SpawnPoint>("Loaded").value);

			EventDispatcher<GameRestartEvent>.Dispatch();
			Frames(1);
			Assert.Equal("Respawned", owner.currentRootStateName);
			EventDispatcher<LevelResetEvent>.Dispatch();
			Frames(1);
			Assert.Equal("Lowered", owner.currentRootStateName);
		}

		[Fact]
		public void LVL_41_Portal()
		{
			Camera view = Add<Camera>("Main Camera");
			view.tag = "MainCamera";
			view.transform.position = new Vector3(0f, 1f, -10f);
			GameObject exit = new GameObject("Portal exit");
			exit.transform.position = new Vector3(50f, 0f, 0f);
			exit.AddComponent<MeshRenderer>();
			GameObject door = new GameObject("Portal");
			door.transform.localScale = new Vector3(2f, 3f, 1f);
			door.AddComponent<MeshRenderer>();
			door.AddComponent<BoxCollider>().isTrigger = true;
			Portal portal = door.AddComponent<Portal>();
			portal.target = exit.transform;
			portal.sourceDir = new Vector3(0f, 0f, -1f);
			portal.sourceQuat = portal.sourceQuatInv = Quaternion.identity;
			portal.destQuat = portal.destQuatInv = Quaternion.identity;
			portal.destPos = exit.transform.position;
			Frames(1);

			Camera portalView = door.transform.Find("PortalCamera").GetComponent<Camera>();
			Assert.Same(portalView.targetTexture, door.GetComponent<Renderer>().material.mainTexture);
			Assert.True(portalView.gameObject.activeSelf);
			Assert.True(Vector3.Distance(new Vector3(50f, 1f, 10f), portalView.transform.position) < 0.001f);
			Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 180f, 0f), portalView.transform.rotation) < 0.01f);
			view.transform.position = new Vector3(0f, 1f, 10f);
			Frames(1);
			Assert.False(portalView.gameObject.activeSelf);

			GameObject ball = new GameObject("Ball");
			ball.transform.position = new Vector3(0.5f, 0.5f, -3f);
			ball.AddComponent<SphereCollider>().radius = 0.25f;
			Rigidbody body = ball.AddComponent<Rigidbody>();
			body.useGravity = false;
			body.velocity = new Vector3(0f, 0f, 6f);
			Seconds(0.5f);
			Assert.Equal(49.5f, ball.transform.position.x, 3);
			Assert.Equal(0.5f, ball.transform.position.y, 3);
			Assert.InRange(ball.transform.position.z, 0f, 1.5f);
		}

		[Fact]
		public void LVL_22_ConveyorBelts()
		{
			ConveyorSettings settings = ScriptableObject.CreateInstance<ConveyorSettings>();
			settings.SpeedToUVScrollScalar = 0.5f;
			settings.BeltScrollingMaterial = new Material(Shader.Find("Conveyor/Belt")) { name = "Belt" };
			settings.RollerRotatingMaterial = new Material(Shader.Find("Conveyor/Roller")) { name = "Roller" };
			settings.ConveyorLCDForwardMaterial = new Material(Shader.Find("Unlit")) { name = "Forward" };
			settings.ConveyorLCDBackwardMaterial = new Material(Shader.Find("Unlit")) { name = "Backward" };
			settings.ConveyorLCDStopMaterial = new Material(Shader.Find("Unlit")) { name = "Stop" };

			GameObject group = new GameObject("Conveyor group");
			group.SetActive(false);
			group.AddComponent<ObjectEventDispatcher>();
			ConveyorGroup conveyors = group.AddComponent<ConveyorGroup>();
			group.AddComponent<ConveyorGroupVisuals>().CommonSettings = settings;
			GameObject part = new GameObject("Belt");
			part.transform.SetParent(group.transform, false);
			BoxCollider area = part.AddComponent<BoxCollider>();
			area.size = new Vector3(10f, 2f, 2f);
			area.isTrigger = true;
			Conveyor belt = part.AddComponent<Conveyor>();
			belt.BeltMeshRenderer = part.AddComponent<MeshRenderer>();
			belt.BeltMeshRenderer.sharedMaterials = new[] { settings.BeltScrollingMaterial };
			belt.RollerMeshRenderers = new MeshRenderer[0];
			GameObject lcd = new GameObject("LCD");
			lcd.transform.SetParent(part.transform, false);
			belt.LCDMeshRenderer = lcd.AddComponent<MeshRenderer>();
			group.SetActive(true);

			GameObject crate = new GameObject("Crate");
			crate.transform.position = new Vector3(-3f, 0f, 0f);
			crate.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
			crate.AddComponent<Rigidbody>().useGravity = false;
			crate.AddComponent<RigidbodyMover>();
			crate.AddComponent<OnDisableNotifier>();
			Add<RigidbodyMoverManager>("Rigidbody movers");
			Frames(1);
			conveyors.SetSpeed(3f);
			Assert.Equal("Forward", belt.LCDMeshRenderer.sharedMaterial.name);
			Assert.Equal(1.5f, belt.BeltMeshRenderer.sharedMaterial.GetVector("_ScrollSpeed").y, 4);
			Assert.NotSame(settings.BeltScrollingMaterial, belt.BeltMeshRenderer.sharedMaterial);

			Seconds(1f);
			Assert.InRange(crate.transform.position.x, -0.2f, 0.2f);
			conveyors.SetSpeed(-2f);
			Assert.Equal("Backward", belt.LCDMeshRenderer.sharedMaterial.name);
			Seconds(0.5f);
			Assert.InRange(crate.transform.position.x, -1.2f, -0.8f);

			conveyors.SetSpeed(0f);
			Assert.Equal("Stop", belt.LCDMeshRenderer.sharedMaterial.name);
			conveyors.DoReset();
			Assert.False(conveyors.enabled);
			Vector3 stopped = crate.transform.position;
			conveyors.SetSpeed(3f);
			Seconds(0.5f);
			Assert.Equal(stopped, crate.transform.position);
		}

		[Fact]
		public void LVL_30_WindTunnel()
		{
			GameObject group = new GameObject("Wind tunnel");
			group.SetActive(false);
			XZAlignedWindTunnelGroup tunnel = group.AddComponent<XZAlignedWindTunnelGroup>();
			GameObject part = new GameObject("Tunnel part");
			part.transform.SetParent(group.transform, false);
			BoxCollider area = part.AddComponent<BoxCollider>();
			area.size = new Vector3(6f, 3f, 12f);
			area.isTrigger = true;
			part.AddComponent<XZAlignedWindTunnel>();
			group.SetActive(true);

			GameObject ball = new GameObject("Player");
			ball.transform.position = new Vector3(0.9f, 0f, -5f);
			ball.AddComponent<SphereCollider>().radius = 0.25f;
			Rigidbody body = ball.AddComponent<Rigidbody>();
			body.useGravity = false;
			ball.AddComponent<RigidbodyMover>();
			ball.AddComponent<OnDisableNotifier>();
			ObjectEventDispatcher events = ball.AddComponent<ObjectEventDispatcher>();
			Add<RigidbodyMoverManager>("Rigidbody movers");
			int entered = 0;
			int exited = 0;
			events.Subscribe<EnterWindTunnelEvent>(e => { if (e.WindTunnelGroup == tunnel) entered++; });
			events.Subscribe<ExitWindTunnelEvent>(e => { if (e.WindTunnelGroup == tunnel) exited++; });

			Seconds(1f);
			Assert.Equal(1, entered);
			Assert.True(tunnel.enabled);
			Assert.Equal(1.5f, body.position.x, 2);
			Assert.InRange(body.position.z, -2.2f, -1.8f);

			for (int i = 0; i < 240 && exited == 0; i++)
				Frames(1);
			Assert.Equal(1, exited);
			Assert.False(tunnel.enabled);
			float exitZ = body.position.z;
			Frames(3);
			Assert.Equal(exitZ + tunnel.Force * tunnel.ExitForceVelocityScalar * Time.fixedDeltaTime, body.position.z, 3);
		}

		[Fact]
		public void LVL_40_TaggedLevelLights()
		{
			LevelLightTag cave = ScriptableObject.CreateInstance<LevelLightTag>();
			LevelLightTag boss = ScriptableObject.CreateInstance<LevelLightTag>();
			Add<LevelLightTracker>("Level light tracker");
			LevelLight torch = Add<LevelLight>("Cave torch");
			torch.Tags = new[] { cave };
			LevelLight spot = Add<LevelLight>("Boss spotlight");
			spot.Tags = new[] { boss, cave };
			Add<LevelLight>("Sun").Tags = new LevelLightTag[0];

			FSMOwner owner = Add<FSMOwner>("Cave lighting");
			Blackboard blackboard = owner.gameObject.AddComponent<Blackboard>();
			blackboard.AddVariable("CaveLights", new List<LevelLight>());
			FSM fsm = new FSM();
			ActionState find = fsm.AddActionState("Find");
			find.AddAction(new GetAllLightsWithTag { SaveAs = new BBParameter<List<LevelLight>> { name = "CaveLights" }, Tags = new List<LevelLightTag> { cave } });
			find.AddTransition(fsm.AddActionState("Found"));
			owner.behaviour = fsm;
			Frames(1);
			List<LevelLight> found = blackboard.GetVariable<List<LevelLight>>("CaveLights").value;
			Assert.Equal(2, found.Count);
			Assert.Contains(torch, found);
			Assert.Contains(spot, found);

			Object.Destroy(torch.gameObject);
			Frames(1);
			owner.StartBehaviour();
			Assert.Equal(new[] { spot }, found);
		}

		[Fact]
		public void LVL_12_PressureSwitchDrivesItsFsmWhileWeighted()
		{
			Add<SerialisedDataComponentManager>("Serialised data");
			GameObject crate = new GameObject("Crate");
			crate.transform.position = new Vector3(10f, 0f, 0f);
			crate.AddComponent<BoxCollider>();
			crate.AddComponent<Rigidbody>().useGravity = false;
			GameObject plate = new GameObject("Pressure plate");
			plate.SetActive(false);
			plate.AddComponent<BoxCollider>().isTrigger = true;
			FSMOwner owner = plate.AddComponent<FSMOwner>();
			FSM fsm = new FSM();
			ActionState deactivated = fsm.AddActionState("Deactivate");
			ActionState startActivated = fsm.AddActionState("StartActivated");
			ActionState activated = fsm.AddActionState("Activate");
			deactivated.AddTransition(startActivated, new CheckLevelResetEvent());
			startActivated.AddTransition(deactivated, new CheckLevelResetEvent());
			activated.AddTransition(deactivated, new CheckLevelResetEvent());
			owner.behaviour = fsm;
			PressureSwitch pressureSwitch = plate.AddComponent<PressureSwitch>();
			pressureSwitch.ActivatedBy = new List<GameObject> { crate };
			pressureSwitch.ActivatedSFX = new AK.Wwise.Event();
			pressureSwitch.DeactivatedSFX = new AK.Wwise.Event();
			plate.SetActive(true);
			EventDispatcher<SceneLoaderFinishedLoadingEvent>.Dispatch(new SceneLoaderFinishedLoadingEvent());
			Frames(25);
			Assert.Equal("Deactivate", owner.currentRootStateName);

			crate.transform.position = Vector3.zero;
			Frames(3);
			Assert.Equal("Activate", owner.currentRootStateName);
			crate.transform.position = new Vector3(10f, 0f, 0f);
			Frames(3);
			Assert.Equal("Deactivate", owner.currentRootStateName);
		}
		[Fact]
		public void LVL_06_LevelResetRestoresStartStateAndDestroysSpawned()
		{
			GameObject crate = new GameObject("Crate");
			crate.SetActive(false);
			crate.transform.position = new Vector3(2f, 1f, 0f);
			crate.AddComponent<ObjectReset>();
			crate.AddComponent<GameObjectDataCache>();
			crate.AddComponent<ObjectStateCacheStart>();
			crate.SetActive(true);
			GameObject spawned = new GameObject("Spawned bomb");
			spawned.SetActive(false);
			spawned.AddComponent<Destroy>();
			spawned.AddComponent<DestroyOnReset>();
			spawned.SetActive(true);
			Frames(1);

			crate.transform.position = new Vector3(8f, -3f, 0f);
			crate.transform.localScale = new Vector3(2f, 2f, 2f);
			crate.SetActive(false);
			EventDispatcher<LevelResetEvent>.Dispatch();
			Frames(1);
			Assert.True(crate.activeSelf);
			Assert.Equal(new Vector3(2f, 1f, 0f), crate.transform.position);
			Assert.Equal(Vector3.one, crate.transform.localScale);
			Assert.True(spawned == null);
		}

		[Fact]
		public void LVL_38_TimedSpawnerSpawnsUpToItsMax()
		{
			Add<GameObjectPooler>("Pooler");
			GameObject prefab = new GameObject("Bomb");
			prefab.SetActive(false);
			GameObject spawnerObject = new GameObject("Bomb spawner");
			spawnerObject.SetActive(false);
			spawnerObject.transform.position = new Vector3(3f, 4f, 0f);
			ObjectEventDispatcher events = spawnerObject.AddComponent<ObjectEventDispatcher>();
			TimedObjectSpawner spawner = spawnerObject.AddComponent<TimedObjectSpawner>();
			spawner.ObjectPrefab = prefab;
			spawner.MaxToSpawn = 2;
			spawner.SpawnDelaySeconds = 1f;
			spawnerObject.SetActive(true);
			List<GameObject> spawned = new List<GameObject>();
			events.Subscribe<ObjectSpawnedEvent>(e => spawned.Add(e.SpawnedObject));

			Seconds(0.9f);
			Assert.Empty(spawned);
			Seconds(0.2f);
			Assert.Single(spawned);
			Assert.Equal(new Vector3(3f, 4f, 0f), spawned[0].transform.position);
			Seconds(3f);
			Assert.Equal(2, spawned.Count);
			Assert.False(spawner.enabled);

			spawned[0].GetComponent<PoolableGameObject>().ReturnToPool();
			Seconds(0.9f);
			Assert.Equal(2, spawned.Count);
			Seconds(0.2f);
			Assert.Equal(3, spawned.Count);
			Assert.Same(spawned[0], spawned[2]);
		}

		[Fact]
		public void LVL_29_EnteringVelocityIsPassedOnAsImpulse()
		{
			GameObject plank = new GameObject("Bridge plank");
			plank.SetActive(false);
			BoxCollider area = plank.AddComponent<BoxCollider>();
			area.size = new Vector3(2f, 2f, 1f);
			area.isTrigger = true;
			Rigidbody plankBody = plank.AddComponent<Rigidbody>();
			plankBody.useGravity = false;
			plankBody.mass = 2f;
			plank.AddComponent<ApplyForceOnTriggerEnter>().CooldownSeconds = 1f;
			plank.SetActive(true);

			Rigidbody first = AddBall("Ball", new Vector3(0f, 0f, -2f), new Vector3(0f, 0f, 6f));
			Seconds(0.5f);
			Assert.Equal(3f, plankBody.velocity.z, 3);
			Assert.Equal(0f, plankBody.velocity.x, 3);

			Object.Destroy(first.gameObject);
			AddBall("Second ball", plank.transform.position + new Vector3(0f, 0f, -2f), new Vector3(0f, 0f, 6f));
			Seconds(0.5f);
			Assert.Equal(3f, plankBody.velocity.z, 3);
		}

		static Rigidbody AddBall(string name, Vector3 position, Vector3 velocity)
		{
			GameObject ball = new GameObject(name);
			ball.transform.position = position;
			ball.AddComponent<SphereCollider>().radius = 0.25f;
			Rigidbody body = ball.AddComponent<Rigidbody>();
			body.useGravity = false;
			body.velocity = velocity;
			return body;
		}

		[Fact]
		public void LVL_27_PushOutCylinderPushesTowardsTarget()
		{
			GameObject target = new GameObject("Push target");
			target.transform.position = new Vector3(10f, 0f, 0f);
			GameObject volume = new GameObject("Push out volume");
			volume.SetActive(false);
			volume.AddComponent<BoxCollider>().isTrigger = true;
			PushOutVolume pushOut = volume.AddComponent<PushOutVolume>();
			pushOut.ForceStrength = 10f;
			pushOut.ForceCylinderRadius = 4f;
			pushOut.ForceCylinderHeight = 2f;
			pushOut.ForceTowardsTransforms = new[] { target.transform };
			pushOut.Interpolator = new TweenCurve { TweenType = ETweens.Linear };
			volume.SetActive(true);
			Add<RigidbodyMoverManager>("Rigidbody movers");
			Rigidbody pushed = AddMover("Pushed", new Vector3(1f, 1f, 0f));
			Rigidbody optedOut = AddMover("Opted out", new Vector3(0f, 1f, -1f));
			optedOut.gameObject.AddComponent<ForceVolumeUserSettings>().IsAffectedByForce = false;

			Frames(2);
			Assert.True(pushOut.enabled);
			Seconds(1f);
			Assert.InRange(pushed.position.x, 3f, 4f);
			Assert.Equal(1f, pushed.position.y, 3);
			Assert.Equal(0f, pushed.position.z, 3);
			Assert.Equal(new Vector3(0f, 1f, -1f), optedOut.position);
		}

		static Rigidbody AddMover(string name, Vector3 position)
		{
			GameObject mover = new GameObject(name);
			mover.transform.position = position;
			mover.AddComponent<SphereCollider>().radius = 0.25f;
			Rigidbody body = mover.AddComponent<Rigidbody>();
			body.useGravity = false;
			mover.AddComponent<RigidbodyMover>();
			mover.AddComponent<OnDisableNotifier>();
			return body;
		}

		[Fact]
		public void LVL_35_FloorSpikePullsThePlayerTowardsIt()
		{
			AttractForce spike = Add<AttractForce>("Floor spike");
			spike.transform.position = new Vector3(3f, 0f, 4f);
			PlayerLogic player = TestPlayer.Build(Vector3.zero);
			Frames(1);
			Assert.False(spike.enabled);

			spike.SetForce(5f);
			Frames(1);
			Vector3 pull = player.VelocityCache.GetPreviouslyAppliedExternalVelocity();
			Assert.Equal(3f, pull.x, 3);
			Assert.Equal(4f, pull.z, 3);

			spike.SetForce(0f);
			Frames(1);
			Assert.False(spike.enabled);
			Assert.Equal(Vector3.zero, player.VelocityCache.GetPreviouslyAppliedExternalVelocity());
		}

		[Fact]
		public void LVL_31_ZipwireSizesItsTriggerAndTellsThePlayer()
		{
			GameObject wire = new GameObject("Zipwire");
			wire.SetActive(false);
			wire.transform.position = new Vector3(20f, 0f, 0f);
			BoxCollider area = wire.AddComponent<BoxCollider>();
			area.size = new Vector3(1f, 1f, 1f);
			area.isTrigger = true;
			Zipwire zipwire = wire.AddComponent<Zipwire>();
			zipwire.StartObject = new GameObject("Start");
			zipwire.StartObject.transform.SetParent(wire.transform, false);
			zipwire.StartObject.transform.localPosition = new Vector3(6f, 3f, 0f);
			zipwire.EndObject = new GameObject("End");
			zipwire.EndObject.transform.SetParent(wire.transform, false);
			zipwire.EndObject.transform.localPosition = new Vector3(-4f, 3f, 0f);
			wire.SetActive(true);
			Frames(1);
			Assert.Equal(new Vector3(1f, 3f, 0f), area.center);
			Assert.Equal(10f, area.size.x, 4);
			Assert.Equal(10f, zipwire.ZipwireLength, 4);
			Assert.Equal(Vector3.left, zipwire.GetDirectionVector());

			Rigidbody player = AddBall("Player", new Vector3(14f, 3f, 0f), new Vector3(0f, 0f, 0f));
			player.tag = Tags.TagPlayer;
			ObjectEventDispatcher events = player.gameObject.AddComponent<ObjectEventDispatcher>();
			List<string> told = new List<string>();
			events.Subscribe<EnterZipwireEvent>(e => told.Add("enter " + e.Zipwire.name));
			events.Subscribe<ExitZipwireEvent>(e => told.Add("exit " + e.Zipwire.name));
			player.velocity = new Vector3(10f, 0f, 0f);
			Seconds(0.5f);
			Assert.Equal(new[] { "enter Zipwire" }, told);
			Seconds(1f);
			Assert.Equal(new[] { "enter Zipwire", "exit Zipwire" }, told);
		}

		[Fact]
		public void LVL_17_SinkingPlatformSinksWhileStoodOnAndRises()
		{
			Add<RigidbodyMoverManager>("Rigidbody movers");
			GameObject platform = new GameObject("Sinking platform");
			platform.SetActive(false);
			Rigidbody body = platform.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.useGravity = false;
			platform.AddComponent<BoxCollider>().size = new Vector3(4f, 0.5f, 4f);
			platform.AddComponent<RigidbodyMover>();
			platform.AddComponent<OnDisableNotifier>();
			SinkingPlatform sinking = platform.AddComponent<SinkingPlatform>();
			sinking.SinkSpeed = 1f;
			sinking.RiseSpeed = 2f;
			sinking.DisplacementRTPC = new AK.Wwise.RTPC { Name = "Platform_Sink" };
			GameObject top = new GameObject("Top");
			top.transform.SetParent(platform.transform, false);
			BoxCollider standArea = top.AddComponent<BoxCollider>();
			standArea.center = new Vector3(0f, 1f, 0f);
			standArea.size = new Vector3(4f, 2f, 4f);
			standArea.isTrigger = true;
			top.AddComponent<PlatformController>();
			platform.SetActive(true);
			Frames(1);

			Rigidbody player = AddBall("Player", new Vector3(0f, 0.5f, 0f), Vector3.zero);
			player.tag = Tags.TagPlayer;
			Seconds(1f);
			Assert.InRange(platform.transform.position.y, -1.05f, -0.9f);
			Assert.InRange(sinking.DisplacementRTPC.GetValue(platform), 0.9f, 1.05f);

			player.position = new Vector3(10f, 0.5f, 0f);
			Seconds(0.3f);
			Assert.InRange(platform.transform.position.y, -0.5f, -0.3f);
			Seconds(0.5f);
			Assert.Equal(0f, platform.transform.position.y, 4);
			Assert.False(sinking.enabled);
		}

		[Fact]
		public void LVL_28_UpdraftBoostIsInterpolatedOverHeight()
		{
			GameObject updraft = new GameObject("Updraft");
			updraft.SetActive(false);
			updraft.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
			BoxCollider column = updraft.AddComponent<BoxCollider>();
			column.size = new Vector3(4f, 4f, 10f);
			column.isTrigger = true;
			UpdraftVolume volume = updraft.AddComponent<UpdraftVolume>();
			volume.UpdraftVolumeSettings = new UpdraftVolumeSettings { BoostStart = 30f, BoostEnd = 10f, Gravity = -12f };
			updraft.SetActive(true);

			Rigidbody body = AddMover("Player", new Vector3(0f, 2.5f, 0f));
			UpdraftVolumeMover mover = body.gameObject.AddComponent<UpdraftVolumeMover>();
			mover.UpdraftVolumeSettings = new UpdraftVolumeSettings();
			Frames(4);
			Assert.True(mover.IsUpdraftActive());
			Assert.True(volume.enabled);
			Assert.Equal(15f, mover.UpdraftVolumeSettings.BoostStart, 3);
			Assert.Equal(15f, mover.UpdraftVolumeSettings.BoostEnd, 3);
			Assert.Equal(-12f, mover.UpdraftVolumeSettings.Gravity);

			body.position = new Vector3(0f, -2.5f, 0f);
			Frames(4);
			Assert.Equal(25f, mover.UpdraftVolumeSettings.BoostStart, 3);
			body.gameObject.SetActive(false);
			Assert.False(mover.IsUpdraftActive());
			Assert.False(volume.enabled);
		}

		[Fact]
		public void LVL_36_BreakableBreaksOnAttack()
		{
			Add<GameObjectPooler>("Pooler");
			AttackDataManager attackData = Add<AttackDataManager>("AttackDataManager");
			attackData.DefaultAttackData.Damage = 1;
			GameObject brokenPrefab = new GameObject("Broken crate");
			brokenPrefab.SetActive(false);
			GameObject plank = new GameObject("Plank");
			plank.transform.SetParent(brokenPrefab.transform, false);
			plank.transform.localPosition = new Vector3(0.5f, 0f, 0f);
			plank.AddComponent<Rigidbody>().useGravity = false;

			GameObject crate = new GameObject("Crate");
			crate.SetActive(false);
			crate.transform.position = new Vector3(4f, 0f, 0f);
			ObjectEventDispatcher events = crate.AddComponent<ObjectEventDispatcher>();
			crate.AddComponent<Attackable>().Type = EAttackables.Enemy;
			crate.AddComponent<SphereCollider>();
			crate.AddComponent<AttackableCollider>();
			crate.AddComponent<Destroy>();
			GameObject solid = new GameObject("Solid");
			solid.transform.SetParent(crate.transform, false);
			GameObject reward = new GameObject("Reward");
			reward.transform.SetParent(crate.transform, false);
			BreakableObject breakable = crate.AddComponent<BreakableObject>();
			breakable.Solid = solid;
			breakable.BrokenPrefab = brokenPrefab;
			breakable.ObjectToEnable = reward;
			breakable.SoundEffect = "Play_Crate_Break";
			crate.SetActive(true);
			ObjectBrokenEvent broken = null;
			events.Subscribe<ObjectBrokenEvent>(e => broken = e);
			GameObject tailSpin = new GameObject("TailSpin");
			tailSpin.transform.position = new Vector3(2f, 0f, 0f);
			tailSpin.AddComponent<BoxCollider>();
			tailSpin.AddComponent<Attacker>();
			Attack attack = tailSpin.AddComponent<Attack>();
			Frames(1);
			Assert.True(solid.activeSelf);
			Assert.False(reward.activeSelf);

			AttackableCollider hit = crate.GetComponent<AttackableCollider>();
			hit.OnAttacked(new Attack.AttackHitInfo(attack, hit, 1));
			Assert.NotNull(broken);
			Assert.False(solid.activeSelf);
			Assert.True(reward.activeSelf);
			Assert.Equal("Play_Crate_Break", AkSoundEngine.PostedEvents[AkSoundEngine.PostedEvents.Count - 1].eventName);
			Assert.Equal(new Vector3(4f, 0f, 0f), broken.BrokenInstance.transform.position);
			Rigidbody piece = broken.BrokenInstance.transform.GetChild(0).GetComponent<Rigidbody>();
			Frames(2);
			Assert.True(crate == null);
			Assert.True(piece.velocity.x > 0f);
		}

		[Fact]
		public void LVL_09_ProximityAreaEnablesContentUntilPlayerIsOutAndFar()
		{
			PlayerLogic player = TestPlayer.Build(new Vector3(50f, 0f, 0f));
			player.tag = Tags.TagPlayer;
			player.MyRigidbody.useGravity = false;
			GameObject areaObject = new GameObject("Proximity area");
			areaObject.SetActive(false);
			BoxCollider box = areaObject.AddComponent<BoxCollider>();
			box.size = new Vector3(20f, 10f, 10f);
			box.isTrigger = true;
			ProximityTriggerArea area = areaObject.AddComponent<ProximityTriggerArea>();
			areaObject.SetActive(true);
			GameObject content = new GameObject("Enemies");
			content.SetActive(false);
			ObjectEventDispatcher events = content.AddComponent<ObjectEventDispatcher>();
			content.AddComponent<ToggleEnableOnTriggerAreaEvent>();
			GameObject observerObject = new GameObject("Observer");
			observerObject.transform.SetParent(content.transform, false);
			TriggerAreaObserver observer = observerObject.AddComponent<TriggerAreaObserver>();
			observer.ObjEventDispatcher = events;
			observer.Trigger = area;
			content.SetActive(true);
			Frames(2);
			Assert.False(content.activeSelf);

			player.MyRigidbody.position = Vector3.zero;
			Frames(3);
			Assert.True(content.activeSelf);
			player.MyRigidbody.position = new Vector3(15f, 0f, 0f);
			Frames(3);
			Assert.True(content.activeSelf);
			player.MyRigidbody.position = new Vector3(30f, 0f, 0f);
			Frames(3);
			Assert.False(content.activeSelf);
		}

		[Fact]
		public void LVL_18_PlayerPassesUpThroughPlatformFromBelow()
		{
			PlayerLogic player = TestPlayer.Build(new Vector3(0f, -3f, 0f));
			player.MyRigidbody.useGravity = false;
			GameObject platform = new GameObject("Jump-through platform");
			platform.SetActive(false);
			platform.layer = 0;
			platform.AddComponent<BoxCollider>().size = new Vector3(4f, 0.5f, 4f);
			platform.AddComponent<PlayerJumpThrough>();
			platform.SetActive(true);
			Frames(6);
			Assert.Equal(Layers.LayerDoesntCollideWithPlayer.ID, platform.layer);

			player.MyRigidbody.position = new Vector3(0f, 1f, 0f);
			Frames(3);
			Assert.Equal(0, platform.layer);
			EventDispatcher<PlayerGlobalPassThroughEnable>.Dispatch(new PlayerGlobalPassThroughEnable());
			Frames(3);
			Assert.Equal(Layers.LayerDoesntCollideWithPlayer.ID, platform.layer);
			EventDispatcher<PlayerGlobalPassThroughDisable>.Dispatch(new PlayerGlobalPassThroughDisable());
			Assert.Equal(0, platform.layer);
		}

		[Fact]
		public void LVL_13_LockSendsUnlockedEventOnce()
		{
			GameObject lockObject = new GameObject("Gate lock");
			lockObject.SetActive(false);
			lockObject.AddComponent<ObjectEventDispatcher>();
			Lock gateLock = lockObject.AddComponent<Lock>();
			FSMOwner onUnlock = lockObject.AddComponent<FSMOwner>();
			onUnlock.enableAction = GraphOwner.EnableAction.DoNothing;
			FSM fsm = new FSM();
			fsm.AddActionState("Opened").AddAction(new WaitForGemCollected { GemId = 1 });
			onUnlock.behaviour = fsm;
			gateLock.OnUnlockFSM = onUnlock;
			GameObject gate = new GameObject("Gate");
			gate.SetActive(false);
			ObjectEventDispatcher gateEvents = gate.AddComponent<ObjectEventDispatcher>();
			gate.AddComponent<UnlockListener>().Lock = gateLock;
			lockObject.SetActive(true);
			gate.SetActive(true);
			int unlocked = 0;
			gateEvents.Subscribe<UnlockedEvent>(e => unlocked++);
			Frames(1);
			Assert.True(gateLock.Locked);
			Assert.Null(onUnlock.currentRootStateName);

			gateLock.SetLocked(false);
			gateLock.SetLocked(false);
			Frames(1);
			Assert.Equal(1, unlocked);
			Assert.False(gateLock.Locked);
			Assert.Equal("Opened", onUnlock.currentRootStateName);
		}

		[Fact]
		public void LVL_21_WeightScaleSumsWeightsResting()
		{
			GameObject scale = new GameObject("Scale");
			BoxCollider pan = scale.AddComponent<BoxCollider>();
			pan.size = new Vector3(4f, 1f, 4f);
			pan.isTrigger = true;
			WeightScale weightScale = scale.AddComponent<WeightScale>();
			Weight heavy = AddWeight("Heavy crate", 3f, new Vector3(-1f, 0f, 0f));
			Weight light = AddWeight("Light crate", 1.5f, new Vector3(1f, 0f, 0f));
			GameObject untagged = new GameObject("Untagged crate");
			untagged.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
			untagged.AddComponent<Rigidbody>().useGravity = false;
			untagged.AddComponent<Weight>().Value = 10f;
			Frames(2);
			Assert.Equal(4.5f, weightScale.CurrentWeight, 3);

			light.transform.position = new Vector3(20f, 0f, 0f);
			Frames(2);
			Assert.Equal(3f, weightScale.CurrentWeight, 3);
			heavy.gameObject.SetActive(false);
			Assert.Equal(0f, weightScale.CurrentWeight, 3);
		}

		[Fact]
		public void LVL_08_ResetHelpersOnExitWorldAndCheckpointRespawn()
		{
			GameObject crate = new GameObject("Crate");
			crate.SetActive(false);
			crate.transform.position = new Vector3(2f, 1f, 0f);
			crate.AddComponent<ObjectReset>();
			crate.AddComponent<GameObjectDataCache>();
			crate.AddComponent<ObjectStateCacheStart>();
			crate.AddComponent<ResetToStartStateOnExitWorld>();
			crate.SetActive(true);
			SpawnPoint first = Add<SpawnPoint>("Checkpoint 1");
			SpawnPoint second = Add<SpawnPoint>("Checkpoint 2");
			GameObject mark = new GameObject("Boss start");
			mark.transform.position = new Vector3(0f, 5f, 7f);
			GameObject boss = new GameObject("Boss");
			boss.SetActive(false);
			SetPositionOnResetToTargetCheckpoint mover = boss.AddComponent<SetPositionOnResetToTargetCheckpoint>();
			mover.TargetSpawnPoint = second;
			mover.TargetPosition = mark.transform;
			mover.Target = boss.transform;
			boss.SetActive(true);
			Frames(1);

			crate.transform.position = new Vector3(8f, -3f, 0f);
			EventDispatcher<SceneTransitionExited2DLevel>.Dispatch(new SceneTransitionExited2DLevel());
			Assert.Equal(new Vector3(2f, 1f, 0f), crate.transform.position);
			crate.transform.position = new Vector3(8f, -3f, 0f);
			EventDispatcher<SceneTransitionExitedHubWorld>.Dispatch(new SceneTransitionExitedHubWorld());
			Assert.Equal(new Vector3(2f, 1f, 0f), crate.transform.position);

			EventDispatcher<PostPlayerResetToCheckpointEvent>.Dispatch(new PostPlayerResetToCheckpointEvent { Checkpoint = first, IsResetTo = true });
			Assert.Equal(Vector3.zero, boss.transform.position);
			EventDispatcher<PostPlayerResetToCheckpointEvent>.Dispatch(new PostPlayerResetToCheckpointEvent { Checkpoint = second, IsResetTo = true });
			Assert.Equal(new Vector3(0f, 5f, 7f), boss.transform.position);
		}

		[Fact]
		public void LVL_26_PathBlockerFollowsThePlayerThenReturns()
		{
			Add<RigidbodyMoverManager>("Rigidbody movers");
			GameObject wall = new GameObject("Blocking wall");
			wall.transform.position = new Vector3(0f, 0f, 3f);
			wall.AddComponent<BoxCollider>();
			wall.AddComponent<Rigidbody>().useGravity = false;
			wall.AddComponent<OnDisableNotifier>();
			RigidbodyMover wallMover = wall.AddComponent<RigidbodyMover>();

			GameObject blockerObject = new GameObject("Path blocker");
			blockerObject.SetActive(false);
			Transform start = new GameObject("Point 0").transform;
			start.SetParent(blockerObject.transform, false);
			start.localPosition = new Vector3(-5f, 0f, 3f);
			Transform end = new GameObject("Point 1").transform;
			end.SetParent(blockerObject.transform, false);
			end.localPosition = new Vector3(5f, 0f, 3f);
			PointsPath path = blockerObject.AddComponent<PointsPath>();
			path.Points = new List<Transform> { start, end };
			path.PathLength = 10f;
			PathBlocker blocker = blockerObject.AddComponent<PathBlocker>();
			blocker.BlockingObject = wallMover;
			GameObject trigger = new GameObject("Activate trigger");
			trigger.transform.SetParent(blockerObject.transform, false);
			BoxCollider area = trigger.AddComponent<BoxCollider>();
			area.size = new Vector3(10f, 4f, 4f);
			area.isTrigger = true;
			blocker.ActivateTrigger = trigger.AddComponent<PathBlockerTriggerEventSender>();
			blockerObject.SetActive(true);

			GameObject player = new GameObject("Player");
			player.tag = Tags.TagPlayer;
			player.transform.position = new Vector3(3f, 0f, 20f);
			player.AddComponent<SphereCollider>().radius = 0.5f;
			player.AddComponent<Rigidbody>().useGravity = false;
			Frames(2);
			Assert.False(blocker.enabled);
			Assert.Equal(0f, wall.transform.position.x, 3);

			player.GetComponent<Rigidbody>().position = new Vector3(3f, 0f, 0f);
			Seconds(2f);
			Assert.True(blocker.enabled);
			Assert.InRange(wall.transform.position.x, 2.8f, 3.2f);
			Assert.Equal(3f, wall.transform.position.z, 3);

			player.GetComponent<Rigidbody>().position = new Vector3(3f, 0f, 20f);
			Seconds(4f);
			Assert.False(blocker.enabled);
			Assert.InRange(wall.transform.position.x, -0.1f, 0.1f);
		}

		[Fact]
		public void LVL_20_WaterGeyserCyclesDormantEruptRiseVanish()
		{
			GameObject geyser = new GameObject("Water platform");
			geyser.SetActive(false);
			geyser.AddComponent<ObjectEventDispatcher>();
			WaterPlatform platform = geyser.AddComponent<WaterPlatform>();
			platform.Animator = geyser.AddComponent<Animator>();
			platform.TopTweener = AddTweenedPart(geyser, "Top", new Vector3(0f, 1f, 0f));
			GameObject water = new GameObject("Water top");
			water.transform.SetParent(platform.TopTweener.transform, false);
			platform.TopObjectBob = water.AddComponent<ObjectBob>();
			platform.BaseTweener = AddTweenedPart(geyser, "Base", Vector3.zero);
			GameObject volume = new GameObject("Force volume");
			volume.transform.SetParent(geyser.transform, false);
			volume.AddComponent<BoxCollider>().isTrigger = true;
			platform.AddForceVolume = volume.AddComponent<AddForceVolume>();
			platform.AddForceVolume.Interpolator = new TweenCurve { TweenType = ETweens.Linear };
			platform.TopTweenCurve = new TweenCurve { TweenType = ETweens.Linear };
			platform.BaseTweenCurve = new TweenCurve { TweenType = ETweens.Linear };
			platform.InitialWaitSeconds = 0.5f;
			platform.DormantSeconds = 1f;
			platform.EruptionSeconds = 0.5f;
			platform.TopMovingSeconds = 1f;
			platform.FullyOnSeconds = 1f;
			platform.BaseMovingSeconds = 1f;
			platform.Height = 4f;
			geyser.SetActive(true);
			Add<RigidbodyMoverManager>("Rigidbody movers");
			Transform top = platform.TopTweener.transform;

			Seconds(1.2f);
			Assert.False(volume.activeSelf);
			Assert.False(platform.TopTweener.enabled);
			Assert.Equal(1f, top.position.y, 3);
			Seconds(0.6f);
			Assert.True(platform.TopTweener.enabled);
			Assert.False(volume.activeSelf);
			Seconds(0.8f);
			Assert.True(volume.activeSelf);
			Assert.InRange(top.position.y, 1.5f, 4.5f);
			Seconds(1f);
			Assert.Equal(5f, top.position.y, 2);
			Assert.True(platform.TopObjectBob.enabled);
			Seconds(2f);
			Assert.False(volume.activeSelf);
			Assert.False(platform.TopObjectBob.enabled);
			Assert.Equal(1f, top.position.y, 3);
			Assert.Equal(0f, platform.BaseTweener.transform.position.y, 3);
		}

		static SimpleTweenerFixedUpdate AddTweenedPart(GameObject parent, string name, Vector3 localPosition)
		{
			GameObject part = new GameObject(name);
			part.transform.SetParent(parent.transform, false);
			part.transform.localPosition = localPosition;
			part.AddComponent<Rigidbody>().isKinematic = true;
			part.AddComponent<OnDisableNotifier>();
			part.AddComponent<RigidbodyMover>();
			return part.AddComponent<SimpleTweenerFixedUpdate>();
		}

		[Fact]
		public void LVL_02_TouchingACheckpointSetsRespawnAndTrackerFindsByTag()
		{
			Add<LevelCheckpointTracker>("Level checkpoint tracker");
			LevelCheckpointTag early = ScriptableObject.CreateInstance<LevelCheckpointTag>();
			LevelCheckpointTag late = ScriptableObject.CreateInstance<LevelCheckpointTag>();
			LevelCheckpoint first = Add<LevelCheckpoint>("Checkpoint 1");
			first.Tags = new[] { early };
			GameObject checkpointObject = new GameObject("Checkpoint 2");
			checkpointObject.SetActive(false);
			checkpointObject.transform.position = new Vector3(10f, 0f, 0f);
			LevelCheckpoint second = checkpointObject.AddComponent<LevelCheckpoint>();
			second.Tags = new[] { late, early };
			second.SpawnPoint = new GameObject("Spawn").AddComponent<SpawnPoint>();
			second.SpawnPoint.transform.SetParent(checkpointObject.transform, false);
			FSMOwner raiseFlag = checkpointObject.AddComponent<FSMOwner>();
			raiseFlag.enableAction = GraphOwner.EnableAction.DoNothing;
			FSM flagGraph = new FSM();
			flagGraph.AddActionState("Raised").AddAction(new WaitForGemCollected { GemId = 1 });
			raiseFlag.behaviour = flagGraph;
			second.OnCheckpointTriggeredFSM = raiseFlag;
			GameObject trigger = new GameObject("Trigger");
			trigger.transform.SetParent(checkpointObject.transform, false);
			BoxCollider area = trigger.AddComponent<BoxCollider>();
			area.size = new Vector3(2f, 4f, 4f);
			area.isTrigger = true;
			trigger.AddComponent<LevelCheckpointTrigger>();
			checkpointObject.SetActive(true);

			PlayerLogic player = TestPlayer.Build(Vector3.zero);
			player.tag = Tags.TagPlayer;
			player.MyRigidbody.useGravity = false;
			SpawnPoint respawn = null;
			EventDispatcher<PlayerSetCheckpointEvent>.Subscribe(e => respawn = e.Checkpoint);
			Frames(2);
			Assert.Null(respawn);
			Assert.Null(raiseFlag.currentRootStateName);

			player.MyRigidbody.position = new Vector3(10f, 0f, 0f);
			Frames(2);
			Assert.Same(second.SpawnPoint, respawn);
			Assert.Equal("Raised", raiseFlag.currentRootStateName);

			FSMOwner finder = Add<FSMOwner>("Finder");
			Blackboard blackboard = finder.gameObject.AddComponent<Blackboard>();
			blackboard.AddVariable("Found", new List<LevelCheckpoint>());
			FSM findGraph = new FSM();
			findGraph.AddActionState("Find").AddAction(new GetAllCheckpointsWithTag { SaveAs = new BBParameter<List<LevelCheckpoint>> { name = "Found" }, Tags = new List<LevelCheckpointTag> { late } });
			finder.behaviour = findGraph;
			Frames(1);
			Assert.Equal(new[] { second }, blackboard.GetVariable<List<LevelCheckpoint>>("Found").value);
			Assert.Same(first, DestroyableMonoBehaviourSingleton<LevelCheckpointTracker>.instance.GetCheckpointWithTag(early));
		}

		[Fact]
		public void LVL_10_TriggerVolumesTrackThePlayerInside()
		{
			PlayerLogic player = TestPlayer.Build(new Vector3(20f, 0f, 0f));
			player.tag = Tags.TagPlayer;
			player.gameObject.layer = LayerMask.NameToLayer("Player");
			player.MyRigidbody.useGravity = false;
			GameObject volumeObject = new GameObject("Child trigger");
			BoxCollider box = volumeObject.AddComponent<BoxCollider>();
			box.size = new Vector3(4f, 4f, 4f);
			box.isTrigger = true;
			ChildTriggerVolume volume = volumeObject.AddComponent<ChildTriggerVolume>();
			GameObject areaObject = new GameObject("Player area");
			BoxCollider areaBox = areaObject.AddComponent<BoxCollider>();
			areaBox.size = new Vector3(4f, 4f, 4f);
			areaBox.isTrigger = true;
			PlayerArea area = areaObject.AddComponent<PlayerArea>();
			List<TriggerHitInfo> entered = new List<TriggerHitInfo>();
			List<TriggerHitInfo> exited = new List<TriggerHitInfo>();
			EventDispatcher<ChildTriggerEnteredEvent>.Subscribe(e => entered.Add(e.mInfo));
			EventDispatcher<ChildTriggerExitedEvent>.Subscribe(e => exited.Add(e.mInfo));
			Frames(2);
			Assert.False(volume.IsPlayerInside());
			Assert.False(area.isInside);

			player.MyRigidbody.position = Vector3.zero;
			Frames(2);
			Assert.True(volume.IsPlayerInside());
			Assert.True(area.isInside);
			Assert.Single(entered);
			Assert.Same(box, entered[0].trigger);
			Assert.Same(player.GetComponent<CapsuleCollider>(), entered[0].other);

			player.transform.position = new Vector3(20f, 0f, 0f);
			EventDispatcher<PlayerTeleportedEvent>.Dispatch(new PlayerTeleportedEvent());
			Assert.False(area.isInside);
			player.transform.position = Vector3.zero;
			EventDispatcher<SceneLoaderBeginLoadingEvent>.Dispatch(new SceneLoaderBeginLoadingEvent());
			Assert.True(area.isInside);

			player.gameObject.SetActive(false);
			Assert.False(volume.IsPlayerInside());
			Assert.Single(exited);
			volumeObject.SetActive(false);
			player.gameObject.SetActive(true);
			volumeObject.SetActive(true);
			Assert.True(volume.IsPlayerInside());
		}

		[Fact]
		public void LVL_39_TaskUnpausesASpawner()
		{
			Add<GameObjectPooler>("Pooler");
			GameObject prefab = new GameObject("Bomb");
			prefab.SetActive(false);
			GameObject spawnerObject = new GameObject("Bomb spawner");
			spawnerObject.SetActive(false);
			ObjectEventDispatcher events = spawnerObject.AddComponent<ObjectEventDispatcher>();
			TimedObjectSpawner spawner = spawnerObject.AddComponent<TimedObjectSpawner>();
			spawner.ObjectPrefab = prefab;
			spawner.MaxToSpawn = 2;
			spawner.SpawnDelaySeconds = 1f;
			spawner.StartPaused = true;
			FSMOwner owner = spawnerObject.AddComponent<FSMOwner>();
			owner.enableAction = GraphOwner.EnableAction.DoNothing;
			FSM fsm = new FSM();
			fsm.AddActionState("Unpause").AddAction(new SetObjectSpawnerPaused { Paused = new BBParameter<bool> { value = false }, ResetTimer = new BBParameter<bool> { value = true } });
			owner.behaviour = fsm;
			spawnerObject.SetActive(true);
			int spawned = 0;
			events.Subscribe<ObjectSpawnedEvent>(e => spawned++);
			Seconds(1.5f);
			Assert.Equal(0, spawned);
			Assert.True(spawner.IsPaused);

			owner.StartBehaviour();
			Assert.False(spawner.IsPaused);
			Seconds(0.9f);
			Assert.Equal(0, spawned);
			Seconds(0.2f);
			Assert.Equal(1, spawned);
		}

		static Weight AddWeight(string name, float value, Vector3 position)
		{
			GameObject crate = new GameObject(name);
			crate.tag = Tags.TagWeight;
			crate.transform.position = position;
			crate.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
			crate.AddComponent<Rigidbody>().useGravity = false;
			Weight weight = crate.AddComponent<Weight>();
			weight.Value = value;
			return weight;
		}
	}
}
