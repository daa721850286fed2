using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using JpegLibrary;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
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

		static Rigidbody Body(string name, Vector3 position, bool kinematic)
		{
			GameObject go = new GameObject(name);
			go.transform.position = position;
			Rigidbody body = go.AddComponent<Rigidbody>();
			body.useGravity = false;
			body.isKinematic = kinematic;
			return body;
		}

		// One engine frame holding exactly one physics step.
		static void FixedSteps(int count)
		{
			for (int i = 0; i < count; i++)
				Engine.Tick(Time.fixedDeltaTime);
		}

		[Fact]
		public void CORE_02_EventConditionFiresWhenItsEventArrives()
		{
			GameObject agent = new GameObject("Conductor");
			agent.AddComponent<Blackboard>();
			FSMOwner owner = agent.AddComponent<FSMOwner>();
			owner.behaviour = ScriptableObject.CreateInstance<FSM>();
			ActionState waiting = owner.behaviour.AddActionState("Waiting");
			waiting.repeatStateActions = true;
			ActionState onBeat = owner.behaviour.AddActionState("Beat");
			onBeat.repeatStateActions = true;
			waiting.AddTransition(onBeat, new CheckMusicSyncBeatEvent());

			Frames(3);
			EventDispatcher<AudioMusicSyncBarEvent>.Dispatch();
			Frames(2);
			Assert.Equal("Waiting", owner.currentRootStateName);

			EventDispatcher<AudioMusicSyncBeatEvent>.Dispatch();
			Frames(2);
			Assert.Equal("Beat", owner.currentRootStateName);
			owner.StopBehaviour();
		}

		[Fact]
		public void CORE_02_WaitActionFinishesWhenItsObjectsEventArrives()
		{
			GameObject agent = new GameObject("Lever");
			agent.AddComponent<Blackboard>();
			ObjectEventDispatcher dispatcher = agent.AddComponent<ObjectEventDispatcher>();
			GameObject other = new GameObject("OtherLever");
			ObjectEventDispatcher otherDispatcher = other.AddComponent<ObjectEventDispatcher>();
			FSMOwner owner = agent.AddComponent<FSMOwner>();
			owner.behaviour = ScriptableObject.CreateInstance<FSM>();
			ActionState waiting = owner.behaviour.AddActionState("Waiting");
			waiting.AddAction(new WaitForLevelResetEvent { EventDispatcher = EventDispatcherType.Object });
			ActionState reset = owner.behaviour.AddActionState("Reset");
			reset.repeatStateActions = true;
			waiting.AddTransition(reset);

			Frames(3);
			EventDispatcher<LevelResetEvent>.Dispatch();
			otherDispatcher.Dispatch<LevelResetEvent>();
			Frames(2);
			Assert.Equal("Waiting", owner.currentRootStateName);

			dispatcher.Dispatch<LevelResetEvent>();
			Frames(2);
			Assert.Equal("Reset", owner.currentRootStateName);
			owner.StopBehaviour();
		}

		[Fact]
		public void CORE_03_PooledObjectIsHandedOutReturnedAndHandedOutAgain()
		{
			GameObjectPooler pooler = Add<GameObjectPooler>("Pooler");
			GameObject prefab = new GameObject("Spark");
			prefab.SetActive(false);
			Frames(2);

			PoolableGameObject first = pooler.GetPooledGameObject(prefab, new Vector3(1f, 2f, 3f), Quaternion.identity);
			Assert.True(first.gameObject.activeSelf);
			Assert.False(first.IsCurrentlyPooled);
			Assert.Equal(new Vector3(1f, 2f, 3f), first.transform.position);

			PoolableGameObject second = pooler.GetPooledGameObject(prefab, Vector3.zero, Quaternion.identity);
			Assert.NotSame(first, second);

			first.ReturnToPool();
			Assert.False(first.gameObject.activeSelf);
			Assert.True(first.IsCurrentlyPooled);

			PoolableGameObject again = pooler.GetPooledGameObject(prefab, new Vector3(5f, 0f, 0f), Quaternion.identity);
			Assert.Same(first, again);
			Assert.True(again.gameObject.activeSelf);
			Assert.Equal(new Vector3(5f, 0f, 0f), again.transform.position);
		}

		[Fact]
		public void CORE_03_RespawningObjectComesBackWhereItStartedAfterItsDelay()
		{
			GameObject crate = new GameObject("Crate");
			crate.SetActive(false);
			crate.transform.position = new Vector3(4f, 1f, 0f);
			crate.AddComponent<PoolableGameObject>();
			crate.AddComponent<ObjectRespawn>().RespawnTime = 1f;
			crate.SetActive(true);
			Frames(1);

			crate.transform.position = new Vector3(9f, -3f, 0f);
			crate.GetComponent<PoolableGameObject>().ReturnToPool();
			Assert.False(crate.activeSelf);

			Seconds(0.8f);
			Assert.False(crate.activeSelf);
			Seconds(0.4f);
			Assert.True(crate.activeSelf);
			Assert.Equal(new Vector3(4f, 1f, 0f), crate.transform.position);
		}

		[Fact]
		public void CORE_04_TimeMachineStacksStatesAndReleasesThemById()
		{
			TimeMachine timeMachine = Add<TimeMachine>("TimeMachine");
			Frames(1);

			TimeMachineStateID frozen = timeMachine.FreezeTime();
			TimeMachineStateID slow = timeMachine.SetTimeScale(0.5f);
			Assert.Equal(0f, Time.timeScale);
			Frames(2);
			Assert.Equal(0f, Time.timeScale);

			timeMachine.ResetTime(frozen);
			Frames(1);
			Assert.Equal(0.5f, Time.timeScale);
			timeMachine.ResetTime(slow);
			Assert.Equal(1f, Time.timeScale);

			timeMachine.FreezeTime(0.5f);
			Assert.Equal(0f, Time.timeScale);
			Seconds(0.3f);
			Assert.Equal(0f, Time.timeScale);
			Seconds(0.3f);
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void CORE_04_TimedCallbackFiresAfterItsDelayUnlessCancelled()
		{
			int fired = 0;
			int cancelledFired = 0;
			TimedCallbackManager manager = TimedCallbackManager.instance;
			TimedCallbackManager.TimedCallbackData data = null;
			data = manager.AddUpdateAction(() => { fired++; manager.RemoveUpdateAction(data); }, 0.25f, false);
			TimedCallbackManager.TimedCallbackData cancelled = manager.AddUpdateAction(() => cancelledFired++, 0.25f, false);
			manager.RemoveUpdateAction(cancelled);

			Seconds(0.2f);
			Assert.Equal(0, fired);
			Seconds(1f);
			Assert.Equal(1, fired);
			Assert.Equal(0, cancelledFired);
		}

		[Fact]
		public void CORE_06_RigidbodyMoverAppliesGatheredVelocityOncePerFixedUpdate()
		{
			Rigidbody body = Body("Crate", Vector3.zero, false);
			RigidbodyMover mover = body.gameObject.AddComponent<RigidbodyMover>();
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			FixedSteps(1);

			mover.AddToVelocity(new Vector3(1f, 0f, 0f));
			mover.AddToVelocity(new Vector3(2f, 0f, 0f));
			FixedSteps(1);
			Assert.Equal(3f, body.velocity.x, 3);
			Assert.Equal(3f * Time.fixedDeltaTime, body.position.x, 3);

			FixedSteps(1);
			Assert.Equal(0f, body.velocity.x, 3);
			Assert.Equal(3f * Time.fixedDeltaTime, body.position.x, 3);

			mover.TeleportToPosition(new Vector3(0f, 10f, 0f));
			mover.AddToVelocity(new Vector3(5f, 0f, 0f));
			FixedSteps(1);
			Assert.Equal(new Vector3(0f, 10f, 0f), body.position);

			body.velocity = new Vector3(0f, 4f, 0f);
			mover.DoReset();
			Assert.Equal(Vector3.zero, body.velocity);
		}

		[Fact]
		public void CORE_07_CrateOnAMovingPlatformIsCarriedAlong()
		{
			Rigidbody platformBody = Body("Platform", Vector3.zero, true);
			platformBody.gameObject.AddComponent<BoxCollider>().size = new Vector3(4f, 1f, 4f);
			GroundRigidbodyMover platform = platformBody.gameObject.AddComponent<GroundRigidbodyMover>();

			Rigidbody crateBody = Body("Crate", new Vector3(0f, 1f, 0f), false);
			crateBody.gameObject.AddComponent<ObjectEventDispatcher>();
			crateBody.gameObject.AddComponent<RigidbodyMover>();
			GameObject feet = new GameObject("Feet");
			feet.transform.SetParent(crateBody.transform, false);
			feet.transform.localPosition = new Vector3(0f, -0.5f, 0f);
			SphereCollider feetTrigger = feet.AddComponent<SphereCollider>();
			feetTrigger.radius = 0.2f;
			feetTrigger.isTrigger = true;
			ColliderObserver observer = feet.AddComponent<ColliderObserver>();
			MovableByGroundRigidbodyMover carried = crateBody.gameObject.AddComponent<MovableByGroundRigidbodyMover>();
			carried.ActivateTrigger = observer;
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");

			FixedSteps(2);
			Assert.True(carried.HasGroundMover);

			for (int i = 0; i < 10; i++)
			{
				platform.AddToVelocity(new Vector3(2f, 0f, 0f));
				FixedSteps(1);
			}
			Assert.Equal(0.4f, platformBody.position.x, 3);
			Assert.Equal(0.4f, crateBody.position.x, 2);

			platformBody.position = new Vector3(10f, 0f, 0f);
			FixedSteps(2);
			Assert.False(carried.HasGroundMover);
		}

		[Fact]
		public void CORE_07_MoverLinkedToAnotherFollowsIt()
		{
			Rigidbody leaderBody = Body("Leader", Vector3.zero, true);
			RigidbodyMover leader = leaderBody.gameObject.AddComponent<RigidbodyMover>();
			Rigidbody followerBody = Body("Follower", new Vector3(0f, 0f, 3f), true);
			followerBody.gameObject.AddComponent<RigidbodyMover>();
			MovableByOtherRigidbodyMover follower = followerBody.gameObject.AddComponent<MovableByOtherRigidbodyMover>();
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			follower.SetOtherRigidbodyMover(leader);
			FixedSteps(1);

			for (int i = 0; i < 5; i++)
			{
				leader.AddToVelocity(new Vector3(0f, 1f, 0f));
				FixedSteps(1);
			}
			Assert.Equal(0.1f, leaderBody.position.y, 3);
			Assert.Equal(new Vector3(0f, 0.1f, 3f).y, followerBody.position.y, 3);
			Assert.Equal(3f, followerBody.position.z, 3);
		}

		[Fact]
		public void CORE_08_TuningComponentsSetSolverIterationsAndDragTheBody()
		{
			Rigidbody body = Body("Boulder", Vector3.zero, false);
			RigidbodySettings settings = body.gameObject.AddComponent<RigidbodySettings>();
			settings.CustomSolverIterations = 12;
			settings.CustomSolverVelocityIterations = 3;
			body.gameObject.AddComponent<AdditionalDrag>().ExtraDrag = new Vector3(5f, 0f, 0f);
			FixedSteps(1);
			Assert.Equal(12, body.solverIterations);
			Assert.Equal(3, body.solverVelocityIterations);

			body.velocity = new Vector3(10f, 0f, 2f);
			FixedSteps(1);
			Assert.Equal(9f, body.velocity.x, 3);
			Assert.Equal(2f, body.velocity.z, 3);
		}

		[Fact]
		public void CORE_09_ColliderIsSwitchedOnAfterItsDelay()
		{
			GameObject pickup = new GameObject("Pickup");
			pickup.SetActive(false);
			BoxCollider box = pickup.AddComponent<BoxCollider>();
			pickup.AddComponent<DelayColliderActivation>().Delay = 0.5f;
			pickup.SetActive(true);
			Assert.False(box.enabled);

			Seconds(0.4f);
			Assert.False(box.enabled);
			Seconds(0.2f);
			Assert.True(box.enabled);
		}

		[Fact]
		public void CORE_10_InterceptionMeetsAMovingTarget()
		{
			Vector3 target = new Vector3(10f, 0f, 0f);
			Vector3 targetVelocity = new Vector3(0f, 0f, 3f);
			Vector3 meet;
			float time;
			Assert.True(Targeting.CalculateInterception(out meet, out time, Vector3.zero, 5f, target, targetVelocity));
			Assert.Equal(target + targetVelocity * time, meet);
			Assert.Equal(5f * time, meet.magnitude, 3);

			Assert.False(Targeting.CalculateInterception(out meet, out time, Vector3.zero, 1f, target, new Vector3(4f, 0f, 0f)));
		}

		[Fact]
		public void CORE_11_TargetIsInSightWithinRangeAngleAndClearLine()
		{
			GameObject player = new GameObject("Player");
			player.layer = 8;
			player.AddComponent<SphereCollider>().radius = 0.5f;
			player.transform.position = new Vector3(0f, 0f, 5f);

			GameObject eye = new GameObject("Eye");
			TransformTargetTracker tracker = eye.AddComponent<TransformTargetTracker>();
			tracker.Target = player.transform;
			TargetInSightTracker sight = eye.AddComponent<TargetInSightTracker>();
			sight.TrackingOrigin = eye.transform;
			sight.Target = tracker;
			sight.MaxDistance = 10f;
			sight.VisionAngleDegrees = 45f;
			sight.CheckingMask = 1;
			Frames(1);

			Assert.True(sight.IsInSight());

			player.transform.position = new Vector3(0f, 0f, 12f);
			Assert.False(sight.IsInSight());

			player.transform.position = new Vector3(0f, 0f, -5f);
			Assert.False(sight.IsInSight());

			player.transform.position = new Vector3(0f, 0f, 5f);
			GameObject wall = new GameObject("Wall");
			wall.transform.position = new Vector3(0f, 0f, 2.5f);
			wall.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 0.5f);
			Frames(1);
			Assert.False(sight.IsInSight());
		}

		[Fact]
		public void CORE_12_RegistryGivesTheNextSkipToCheckpointInLevelOrder()
		{
			Add<LevelCheckpointTracker>("Level checkpoint tracker");
			LevelCheckpoint last = Add<LevelCheckpoint>("Checkpoint 4");
			last.LevelOrder = 4f;
			LevelCheckpoint first = Add<LevelCheckpoint>("Checkpoint 1");
			first.LevelOrder = 1f;
			LevelCheckpoint locked = Add<LevelCheckpoint>("Checkpoint 2");
			locked.LevelOrder = 2f;
			locked.CanBeSkippedTo = false;
			LevelCheckpoint hidden = Add<LevelCheckpoint>("Checkpoint 3");
			hidden.LevelOrder = 3f;
			hidden.gameObject.SetActive(false);
			LevelCheckpointTracker tracker = LevelCheckpointTracker.instance;

			Assert.Same(first, tracker.GetNextSkipToCheckpoint(null));
			Assert.Same(last, tracker.GetNextSkipToCheckpoint(first));
			Assert.Null(tracker.GetNextSkipToCheckpoint(last));
			UnityEngine.Object.Destroy(last.gameObject);
			Frames(1);
			Assert.Null(tracker.GetNextSkipToCheckpoint(first));
		}

		[Fact]
		public void CORE_13_GridClampingSnapsToCellCentres()
		{
			Bounds area = new Bounds(new Vector3(5f, 0f, 5f), new Vector3(10f, 2f, 10f));
			Vector3 snapped = GridClamping.ClampXZPositionToGrid(area, new Vector3(3.2f, 1f, 6.9f), 2f, true);
			Assert.Equal(3f, snapped.x, 4);
			Assert.Equal(1f, snapped.y, 4);
			Assert.Equal(7f, snapped.z, 4);

			Vector3 corner = GridClamping.ClampXZPositionToGrid(area, new Vector3(3.2f, 1f, 6.9f), 2f, false);
			Assert.Equal(4f, corner.x, 4);
			Assert.Equal(6f, corner.z, 4);
		}

		[Fact]
		public void CORE_14_StringTagAndRandomHelpers()
		{
			Assert.True(new StringHash("Marker_Drop") == new StringHash("Marker_Drop"));
			Assert.False(new StringHash("Marker_Drop") == new StringHash("Marker_Rise"));
			Assert.False(new StringHash("").IsValid());
			Assert.Equal(new byte[] { 0x0a, 0xff, 0x3C }, StringHelper.StringToByteArray("0aFf3c"));
			Assert.Throws<Exception>(() => StringHelper.StringToByteArray("abc"));

			Assert.True(Layers.IsInLayerMask(Layers.LayerEnemy.ID, Layers.LayerPlayer.Mask | Layers.LayerEnemy.Mask));
			Assert.False(Layers.IsInLayerMask(Layers.LayerWater.ID, Layers.LayerPlayer.Mask | Layers.LayerEnemy.Mask));
			Assert.True(Layers.IsInLayerMask(Layers.LayerEnemy.ID, Layers.LayerPlayer.MaskInverse));
			Assert.False(Layers.IsInLayerMask(Layers.LayerPlayer.ID, Layers.LayerPlayer.MaskInverse));
			Transform child = new GameObject("Child").transform;
			child.SetParent(new GameObject("Root").transform);
			Assert.Equal("/Root/Child", child.GetHierarchyName());
			LevelLightTag cave = ScriptableObject.CreateInstance<LevelLightTag>();
			LevelLightTag boss = ScriptableObject.CreateInstance<LevelLightTag>();
			Assert.True(new[] { cave, boss }.HasTag(boss));
			Assert.False(new[] { cave }.HasTag(boss));

			List<string> names = new List<string> { "c2", "a", "c1", "b" };
			Sort.InsertionSort(names, (x, y) => x[0].CompareTo(y[0]));
			Assert.Equal(new[] { "a", "b", "c2", "c1" }, names);

			for (int i = 0; i < 50; i++)
			{
				Vector2 spray = RandomUtils.InsideUnitCircleSector(90f, Vector2.up, 0.5f);
				Assert.InRange(spray.magnitude, 0.499f, 1.001f);
				Assert.True(Vector2.Angle(Vector2.up, spray) <= 45.01f);
				Assert.Contains(RandomUtils.Select(-1f, 1f), new[] { -1f, 1f });
			}
		}

		[Fact]
		public void CORE_15_BuildLoggerWritesEngineLogsToBuildJson()
		{
			string previous = Directory.GetCurrentDirectory();
			string folder = Path.Combine(Path.GetTempPath(), "buildlog-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				Directory.SetCurrentDirectory(folder);
				BuildLogger.instance.StartLog();
				UnityEngine.Debug.LogWarning("Crate \"7\" fell out of the level");
				Debug.Log("stripped from builds");
				BuildLogger.instance.StopLog();

				using (JsonDocument json = JsonDocument.Parse(File.ReadAllText(Path.Combine(folder, "build.json"))))
				{
					JsonElement log = json.RootElement.GetProperty("log");
					Assert.Equal(2, log.GetArrayLength());
					Assert.Equal("Crate \"7\" fell out of the level", log[0].GetProperty("msg").GetString());
					Assert.Equal("Warning", log[0].GetProperty("type").GetString());
					Assert.Equal("Boot", log[0].GetProperty("activeScene").GetString());
					Assert.Equal(JsonValueKind.Null, log[1].ValueKind);
				}
			}
			finally
			{
				BuildLogger.instance.StopLog();
				Directory.SetCurrentDirectory(previous);
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void CORE_17_DesignLayerBuildsTheLevelHierarchyOnce()
		{
			GameObject level = new GameObject("Level2D");
			DesignLayer2D layer = level.AddComponent<DesignLayer2D>();
			layer.Content = new GameObject("Content").transform;
			layer.Content.SetParent(level.transform, false);
			Assert.NotNull(level.GetComponent<StateToggled>());

			MethodInfo createNodes = typeof(DesignLayer2D).GetMethod("CreateNonExistentNodes", BindingFlags.Instance | BindingFlags.NonPublic);
			createNodes.Invoke(layer, null);
			Assert.Equal("[WHITEBOX]", layer.Whitebox.name);
			Assert.Same(layer.Content, layer.Whitebox.parent);
			Assert.Same(layer.Collectibles, layer.Quills.parent);
			Assert.Same(layer.Background, layer.Hazards.parent);
			Assert.Same(layer.Dev, layer.Labels.parent);
			Assert.Equal(9, layer.Content.childCount);

			Transform quills = layer.Quills;
			createNodes.Invoke(layer, null);
			Assert.Same(quills, layer.Quills);
			Assert.Equal(9, layer.Content.childCount);
			Assert.Equal(3, layer.Collectibles.childCount);
		}

		[Fact]
		public void EventSubscribersChangedDuringADispatchTakeEffectAtOnce()
		{
			List<string> told = new List<string>();
			EventDispatcher<TestEvent>.EventCallback c = e => told.Add("c");
			EventDispatcher<TestEvent>.EventCallback d = e => told.Add("d");
			EventDispatcher<TestEvent>.EventCallback b = null;
			b = e => { told.Add("b"); EventDispatcher<TestEvent>.Unsubscribe(b); };
			EventDispatcher<TestEvent>.EventCallback a = e =>
			{
				told.Add("a" + e.EventId);
				EventDispatcher<TestEvent>.Unsubscribe(c);
				EventDispatcher<TestEvent>.Subscribe(d);
			};
			try
			{
				EventDispatcher<TestEvent>.Subscribe(a);
				EventDispatcher<TestEvent>.Subscribe(a);
				EventDispatcher<TestEvent>.Subscribe(b);
				EventDispatcher<TestEvent>.Subscribe(c);

				EventDispatcher<TestEvent>.Dispatch(new TestEvent { EventId = 1 });
				Assert.Equal(new[] { "a1", "b" }, told);

				told.Clear();
				EventDispatcher<TestEvent>.Dispatch(new TestEvent { EventId = 2 });
				Assert.Equal(new[] { "a2", "d" }, told);
			}
			finally
			{
				EventDispatcher<TestEvent>.Unsubscribe(a);
				EventDispatcher<TestEvent>.Unsubscribe(d);
			}
		}

		[Fact]
		public void TimeStatesBeyondThePoolMultiplyAndAreReleasedInAnyOrder()
		{
			TimeMachine timeMachine = Add<TimeMachine>("TimeMachine");
			Frames(1);

			TimeMachineStateID half = timeMachine.SetTimeScale(0.5f);
			TimeMachineStateID audioHalf = timeMachine.SetTimeScale(0.5f, TimeStateFlag.InfluenceAudio);
			TimeMachineStateID quarter = timeMachine.SetTimeScale(0.25f);
			TimeMachineStateID frozen = timeMachine.FreezeTime();
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(0.5f, timeMachine.GetTimeScaleForFlags(TimeStateFlag.InfluenceAudio));

			timeMachine.ResetTime(frozen);
			timeMachine.ResetTime(half);
			timeMachine.ResetTime(frozen);
			Frames(1);
			Assert.Equal(0.125f, Time.timeScale, 4);

			TimeMachineStateID tween = timeMachine.SetTimeScale(1f, ETweens.Linear, 0f, 1f);
			Assert.Equal(0f, Time.timeScale);
			Frames(30);
			Assert.InRange(Time.timeScale, 0.05f, 0.075f);
			Frames(40);
			Assert.Equal(0.125f, Time.timeScale, 4);

			timeMachine.ResetTime(audioHalf);
			timeMachine.ResetTime(tween);
			Frames(1);
			Assert.Equal(0.25f, Time.timeScale, 4);
			Assert.Equal(1f, timeMachine.GetTimeScaleForFlags(TimeStateFlag.InfluenceAudio));
			timeMachine.ResetTime(quarter);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(timeMachine.enabled);
		}

		[Fact]
		public void EmptyPoolGrowsByHalfItsSizeAndResetsWhatComesBack()
		{
			ObjectPool<List<int>> pool = new ObjectPool<List<int>>(4, list => list.Clear());
			List<List<int>> taken = new List<List<int>>();
			for (int i = 0; i < 5; i++)
				taken.Add(pool.GetFromPool());
			Assert.Equal(5, new HashSet<List<int>>(taken).Count);
			Assert.Equal(1, pool.GetAvailableInPoolCount());

			taken[2].Add(7);
			pool.ReturnToPool(taken[2]);
			pool.ReturnToPool(new List<int> { 9 });
			Assert.Empty(taken[2]);
			Assert.Equal(2, pool.GetAvailableInPoolCount());
			Assert.Same(taken[2], pool.GetFromPool());
		}

		static CameraManager MainCamera()
		{
			GameObject go = new GameObject("MainCamera");
			go.SetActive(false);
			go.transform.position = new Vector3(0f, 0f, -10f);
			Camera camera = go.AddComponent<Camera>();
			camera.fieldOfView = 60f;
			go.AddComponent<CameraShakeManager>().ShakePresets = new System.Collections.Generic.List<CameraShakeManager.CameraShakeParams>();
			go.AddComponent<CameraScreenScale>().enabled = false;
			go.AddComponent<ThreeEyedGames.DecaliciousRenderer>();
			CameraManager manager = go.AddComponent<CameraManager>();
			go.SetActive(true);
			return manager;
		}

		static HudTimerController TimerHud()
		{
			TestSaves.Manager();
			GameObject hud = new GameObject("HUD");
			hud.SetActive(false);
			HudController controller = hud.AddComponent<HudController>();
			GameObject timer = new GameObject("GenericTimer");
			timer.transform.SetParent(hud.transform, false);
			timer.AddComponent<CanvasGroup>();
			timer.AddComponent<Animator>();
			HudTimerController timerController = timer.AddComponent<HudTimerController>();
			GameObject text = new GameObject("TimerText");
			text.transform.SetParent(timer.transform, false);
			text.AddComponent<TMPro.TextMeshProUGUI>();
			timerController.TimerText = text.AddComponent<UITextController>();
			controller.timerController = timerController;
			hud.SetActive(true);
			return timerController;
		}

		[Fact]
		public void CORE_05_TimerControllerShowsItsHudAndDingsWhenItExpires()
		{
			MainCamera();
			HudTimerController hud = TimerHud();
			GameObject race = new GameObject("RaceTimer");
			race.SetActive(false);
			ObjectEventDispatcher dispatcher = race.AddComponent<ObjectEventDispatcher>();
			TimerController timer = race.AddComponent<TimerController>();
			timer.TimeLimit = 2f;
			timer.ShowTimerHUD = true;
			timer.PlayTimerLoop = new SerialisedWwiseID { Name = "Play_Timer_Loop" };
			timer.StopTimerLoop = new SerialisedWwiseID { Name = "Stop_Timer_Loop" };
			timer.TimerDingSound = new SerialisedWwiseID { Name = "Play_Timer_Ding" };
			race.SetActive(true);
			int expiries = 0;
			dispatcher.Subscribe<TimerControllerTimerExpiredEvent>(e => expiries++);
			Frames(2);
			AkSoundEngine.ClearRecords();

			timer.StartTimer();
			Frames(2);
			Animator hudAnimator = hud.GetComponent<Animator>();
			Assert.True(hudAnimator.GetBool("show"));
			hud.OnUIAnimEventStateShown();
			Frames(2);
			Assert.True(hud.IsShowing);
			Assert.Equal("00:01", hud.GetComponentInChildren<TMPro.TMP_Text>().text);
			Assert.Single(AkSoundEngine.GetPostedEvents("Play_Timer_Loop"));

			Seconds(2.1f);
			Assert.Equal(1, expiries);
			Assert.False(timer.enabled);
			Assert.False(hud.IsShowing);
			Assert.True(hudAnimator.GetBool("hide"));
			Assert.Single(AkSoundEngine.GetPostedEvents("Stop_Timer_Loop"));
			Assert.Single(AkSoundEngine.GetPostedEvents("Play_Timer_Ding"));
			Seconds(1f);
			Assert.Equal(1, expiries);
		}

		[Fact]
		public void CORE_05_WaitTaskFinishesWhenItsTimerControllerExpires()
		{
			GameObject agent = new GameObject("Challenge");
			agent.SetActive(false);
			agent.AddComponent<Blackboard>();
			agent.AddComponent<ObjectEventDispatcher>();
			TimerController timer = agent.AddComponent<TimerController>();
			timer.TimeLimit = 1f;
			FSMOwner owner = agent.AddComponent<FSMOwner>();
			owner.behaviour = ScriptableObject.CreateInstance<FSM>();
			ActionState running = owner.behaviour.AddActionState("Running");
			running.AddAction(new WaitForTimerControllerTimerExpiredEvent { EventDispatcher = EventDispatcherType.Object });
			ActionState failed = owner.behaviour.AddActionState("Failed");
			failed.repeatStateActions = true;
			running.AddTransition(failed);
			agent.SetActive(true);

			Frames(2);
			timer.StartTimer();
			Seconds(0.5f);
			EventDispatcher<TimerControllerTimerExpiredEvent>.Dispatch();
			Frames(2);
			Assert.Equal("Running", owner.currentRootStateName);

			Seconds(0.6f);
			Assert.Equal("Failed", owner.currentRootStateName);
			owner.StopBehaviour();
		}

		static GameObject Block(string name, Vector3 position, Vector3 scale)
		{
			GameObject go = new GameObject(name);
			go.transform.position = position;
			go.transform.localScale = scale;
			go.AddComponent<BoxCollider>();
			return go;
		}

		[Fact]
		public void CORE_10_SortedRayHitsGiveTheNearestGroundAndItsCachedSurface()
		{
			GameObject ledge = Block("Ledge", new Vector3(0f, 2f, 0f), Vector3.one);
			ObjectSurface mud = ledge.AddComponent<ObjectSurface>();
			Rigidbody lift = ledge.AddComponent<Rigidbody>();
			lift.isKinematic = true;
			GameObject floor = Block("Floor", Vector3.zero, new Vector3(10f, 1f, 10f));

			RaycastHit[] hits = new RaycastHit[4];
			int count = Physics.RaycastNonAlloc(new Ray(new Vector3(0f, 5f, 0f), Vector3.down), hits, 10f);
			Array.Sort(hits, 0, count, new RayHitDistanceComparer());
			Assert.Equal(2, count);
			Assert.Same(ledge, hits[0].collider.gameObject);
			Assert.Same(floor, hits[1].collider.gameObject);

			RaycastHitResults results = new RaycastHitResults();
			results.MadeContact(hits[0]);
			Assert.True(results.isRaycastHit);
			Assert.Equal(2.5f, results.distance, 3);
			Assert.Same(mud, results.objectSurface);
			Assert.Same(lift, results.attachedRigidbody);

			results.MadeContact(hits[1]);
			Assert.Null(results.attachedRigidbody);
			Assert.Null(results.objectSurface);
			ObjectSurface grass = floor.AddComponent<ObjectSurface>();
			results.MadeContact(hits[1]);
			Assert.Null(results.objectSurface);
			results.DevIsCacheEnabled = false;
			results.MadeContact(hits[1]);
			Assert.Same(grass, results.objectSurface);

			results.NoContact(10f);
			Assert.False(results.isRaycastHit);
			Assert.Equal(10f, results.distance);
		}

		[Fact]
		public void CORE_10_GroundTrackerFindsGroundOnItsMaskOnly()
		{
			GameObject floor = Block("Floor", Vector3.zero, Vector3.one);
			floor.layer = 8;
			GroundTracker tracker = Add<GroundTracker>("Snail");
			tracker.transform.position = new Vector3(0f, 1.2f, 0f);
			tracker.GroundMask = 1 << 8;

			bool found;
			RaycastHit hit = tracker.GetSurfaceHit(Vector3.zero, Vector3.down, out found);
			Assert.True(found);
			Assert.Same(floor, hit.collider.gameObject);
			Assert.Equal(0.5f, hit.point.y, 3);

			tracker.GetSurfaceHit(Vector3.up, Vector3.down, out found);
			Assert.False(found);
			tracker.GroundMask = 1 << 9;
			tracker.GetSurfaceHit(Vector3.zero, Vector3.down, out found);
			Assert.False(found);
		}

		[Fact]
		public void CORE_11_PlayerTargetTrackerGivesTheRegisteredPlayersTransform()
		{
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);

			PlayerTargetTracker tracker = Add<PlayerTargetTracker>("SpitterTarget");
			Frames(1);
			Assert.Same(logic.transform, tracker.GetAsTransform());
			Assert.Same(logic, tracker.Logic);
		}

		[Fact]
		public void CORE_15_DebugScreenshotIsAJpegOfTheCameraView()
		{
			Camera cam = Add<Camera>("Main Camera");
			cam.clearFlags = CameraClearFlags.SolidColor;
			cam.backgroundColor = new Color(0.8f, 0.2f, 0.1f);
			byte[] jpg = DebugScreenshot.MakeScreenshot(cam);

			JpegDecoder decoder = new JpegDecoder();
			decoder.SetInput(jpg);
			decoder.Identify();
			Assert.Equal(cam.pixelWidth, decoder.Width);
			Assert.Equal(cam.pixelHeight, decoder.Height);
			Assert.Equal(3, decoder.NumberOfComponents);
			FirstSamples samples = new FirstSamples();
			decoder.SetOutputWriter(samples);
			decoder.Decode();
			Assert.InRange(samples.Y, 94 - 3, 94 + 3);
			Assert.InRange(samples.Cr, 207 - 3, 207 + 3);
		}

		sealed class FirstSamples : JpegBlockOutputWriter
		{
			public short Y, Cr;

			public override void WriteBlock(ref short block, int component, int x, int y)
			{
				if (x == 0 && y == 0 && component == 0) Y = block;
				if (x == 0 && y == 0 && component == 2) Cr = block;
			}
		}

		[Fact]
		public void CORE_15_ABTestOverridesPlayerFieldsByPropertyPath()
		{
			GameObject player = new GameObject("Player");
			player.SetActive(false);
			PlayerLogic logic = player.AddComponent<PlayerLogic>();
			logic.Jump = new PlayerJump();
			PlayerABTest abTest = player.AddComponent<PlayerABTest>();

			abTest.SetPropertyModification(new PlayerABTest.PlayerSetting.SerialisedPropertyModification { PropertyPath = "PlayerScale3D", Value = "2" }, logic);
			abTest.SetPropertyModification(new PlayerABTest.PlayerSetting.SerialisedPropertyModification { PropertyPath = "Jump.InputPreJumpToleranceTime", Value = "0.35" }, logic);
			abTest.SetPropertyModification(new PlayerABTest.PlayerSetting.SerialisedPropertyModification { PropertyPath = "Jump.DisableUpdates", Value = "True" }, logic);

			Assert.Equal(2f, logic.PlayerScale3D);
			Assert.Equal(0.35f, logic.Jump.InputPreJumpToleranceTime);
			Assert.True(logic.Jump.DisableUpdates);
			Assert.Equal(1.25f, logic.PlayerScale2D);
		}

		[Fact]
		public void CORE_13_ViewportBoundsComeFromTheManagedCamera()
		{
			Camera camera = MainCamera().Camera;

			Bounds bounds = ViewportUtils.GetWorldViewportBounds(0f, 4f);
			float halfHeight = 12f * Mathf.Tan(30f * Mathf.Deg2Rad);
			Assert.Equal(0f, bounds.center.x, 3);
			Assert.Equal(0f, bounds.center.y, 3);
			Assert.Equal(0f, bounds.center.z, 3);
			Assert.Equal(halfHeight, bounds.extents.y, 3);
			Assert.Equal(halfHeight * camera.aspect, bounds.extents.x, 3);
			Assert.Equal(2f, bounds.extents.z, 3);
		}
	}
}
