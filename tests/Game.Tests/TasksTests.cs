using System.Collections.Generic;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using NodeCanvas.Tasks.Actions;
using NodeCanvas.Tasks.Conditions;
using ParadoxNotion;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

namespace Game.Tests
{
	public class TasksTests : TestScene
	{
		// The graph asset as the editor would hold it: an FSMOwner with a Blackboard on the agent, its first state running the tasks.
		static FSMOwner Graph(GameObject agent, params ActionTask[] actions)
		{
			if (agent.GetComponent<Blackboard>() == null)
				agent.AddComponent<Blackboard>();
			FSMOwner owner = agent.AddComponent<FSMOwner>();
			owner.behaviour = ScriptableObject.CreateInstance<FSM>();
			ActionState state = owner.behaviour.AddActionState("Run");
			foreach (ActionTask action in actions)
				state.AddAction(action);
			return owner;
		}

		static ActionState State(FSMOwner owner, string name, params ActionTask[] actions)
		{
			ActionState state = owner.behaviour.AddActionState(name);
			foreach (ActionTask action in actions)
				state.AddAction(action);
			return state;
		}

		static BBParameter<T> Var<T>(string name)
		{
			return new BBParameter<T> { name = name };
		}

		static T Value<T>(Component owner, string name)
		{
			return owner.GetComponent<Blackboard>().GetValue<T>(name);
		}

		[Fact]
		public void TSK_01_UtilityTasksWaitForConditionEventAndCount()
		{
			GameObject lamp = new GameObject("Lamp");
			GameObject mover = new GameObject("Mover");
			FSMOwner owner = Graph(mover, new WaitForCondition { Condition = new CheckDistanceToPosition { CheckTarget = new Vector3(5f, 0f, 0f), Distance = 1f } });
			owner.blackboard.AddVariable("Lamps", new List<GameObject> { lamp, null });
			ActionState arrived = State(owner, "Arrived", new WaitForEvent { eventName = "Go" });
			ActionState gone = State(owner, "Gone", new WaitForNextFrame());
			ActionState dark = State(owner, "Dark");
			dark.repeatStateActions = true;
			owner.behaviour.startState.AddTransition(arrived);
			arrived.AddTransition(gone);
			gone.AddTransition(dark, new CheckNumActive { ListToCheck = Var<List<GameObject>>("Lamps"), CompareMethod = CompareMethod.EqualTo, NumToCheck = 0 });

			Frames(3);
			Assert.Equal("Run", owner.currentRootStateName);
			mover.transform.position = new Vector3(4.5f, 0f, 0f);
			Frames(2);
			Assert.Equal("Arrived", owner.currentRootStateName);

			owner.SendEvent("Stop");
			Frames(2);
			Assert.Equal("Arrived", owner.currentRootStateName);
			owner.SendEvent("go");
			Frames(4);
			Assert.Equal("Gone", owner.currentRootStateName);

			lamp.SetActive(false);
			Frames(2);
			Assert.Equal("Dark", owner.currentRootStateName);
		}

		[Fact]
		public void TSK_01_CheckGameStatGatesATransition()
		{
			GameStatManager stats = Add<GameStatManager>("Game Stats");
			FSMOwner owner = Graph(new GameObject("Vendor Door"));
			((ActionState)owner.behaviour.startState).repeatStateActions = true;
			ActionState open = State(owner, "Open");
			open.repeatStateActions = true;
			owner.behaviour.startState.AddTransition(open, new CheckGameStat { GameStat = EGameStats.MetVendi, Operator = CompareMethod.GreaterOrEqualTo, Value = 2 });

			Frames(2);
			stats.SetGameStat(EGameStats.MetVendi, 1);
			Frames(2);
			Assert.Equal("Run", owner.currentRootStateName);
			stats.IncrementGameStat(EGameStats.MetVendi);
			Frames(2);
			Assert.Equal("Open", owner.currentRootStateName);
		}

		[Fact]
		public void TSK_01_CheckArmourCountsInfiniteArmourAsAboveAnyValue()
		{
			GameObject knight = new GameObject("Knight");
			knight.AddComponent<ObjectEventDispatcher>();
			knight.AddComponent<HealthArmour>().Infinite = true;
			FSMOwner owner = Graph(knight);
			((ActionState)owner.behaviour.startState).repeatStateActions = true;
			ActionState exposed = State(owner, "Exposed");
			exposed.repeatStateActions = true;
			ActionState shielded = State(owner, "Shielded");
			shielded.repeatStateActions = true;
			owner.behaviour.startState.AddTransition(exposed, new CheckArmour { checkType = CompareMethod.LessThan, value = 2 });
			owner.behaviour.startState.AddTransition(shielded, new CheckArmour { checkType = CompareMethod.GreaterThan, value = 2 });

			Frames(2);
			Assert.Equal("Shielded", owner.currentRootStateName);
		}

		[Fact]
		public void TSK_02_RigidbodyAddForceChangesItsAgentsVelocity()
		{
			Rigidbody crate = Add<Rigidbody>("Crate");
			crate.useGravity = false;
			FSMOwner owner = Graph(crate.gameObject,
				new ExecuteFunction_Rigidbody_AddForce { forceValue = new Vector3(0f, 0f, 4f), modeValue = ForceMode.VelocityChange },
				new ExecuteStaticFunction_Vector3_Lerp { aValue = Vector3.zero, bValue = new Vector3(8f, 0f, 0f), tValue = 0.25f, returnValue = Var<Vector3>("Midway") },
				new ExecuteStaticFunction_MathHelpers_RoundToNextMultiple { inputValue = 7.2f, factorValue = 2.5f, returnValue = Var<float>("Snapped") });

			ObjectReset reset = crate.gameObject.AddComponent<ObjectReset>();
			int resets = 0;
			crate.gameObject.AddComponent<ObjectEventDispatcher>().Subscribe<PostObjectResetEvent>(e => resets++);
			((ActionState)owner.behaviour.startState).AddAction(new ExecuteFunction_ObjectReset_ResetGameObject());

			Frames(2);

			Assert.Equal(1, resets);
			Assert.Equal(4f, crate.velocity.z, 3);
			Assert.True(crate.position.z > 0f);
			Assert.Equal(new Vector3(2f, 0f, 0f), Value<Vector3>(owner, "Midway"));
			Assert.Equal(7.5f, Value<float>(owner, "Snapped"), 4);
		}

		[Fact]
		public void TSK_02_WrapperTasksUpdateAPathSetRecoveryAndDestroy()
		{
			Transform a = new GameObject("A").transform;
			Transform b = new GameObject("B").transform;
			b.position = new Vector3(3f, 0f, 0f);
			Transform c = new GameObject("C").transform;
			c.position = new Vector3(3f, 4f, 0f);
			GameObject rail = new GameObject("Rail");
			rail.SetActive(false);
			PointsPath path = rail.AddComponent<PointsPath>();
			path.Points = new List<Transform> { a, b, c };
			rail.SetActive(true);
			Graph(path.gameObject, new ExecuteFunction_PointsPath_UpdatePath());

			GameObject player = new GameObject("Player");
			player.SetActive(false);
			PlayerAttackable attackable = player.AddComponent<PlayerAttackable>();
			player.SetActive(true);
			Graph(player, new ExecuteFunction_PlayerAttackable_SetRecoveryWindowDuration { newDefaultRecoveryDuration = 0.5f, newExtendedRecoveryDuration = 3f });

			Destroy smoke = Add<Destroy>("Smoke");
			smoke.Delay = 0.5f;
			Graph(smoke.gameObject, new ExecuteFunction_Destroy_DestroyObject());

			Frames(2);
			Assert.Equal(7f, path.PathLength, 4);
			Assert.Equal(new Vector3(3f, 0.5f, 0f), path.GetPoint(0.5f));
			Assert.Equal(0.5f, attackable.GetRecoveryWindowDurationCurrent());
			attackable.SetRecoveryWindowModeExtended(true);
			Assert.Equal(3f, attackable.GetRecoveryWindowDurationCurrent());
			Assert.True(smoke.IsDestroying());
			Assert.True(smoke != null);
			Seconds(0.5f);
			Assert.True(smoke == null);
		}

		[Fact]
		public void TSK_03_GeneratedSettersMoveTurnAndDisable()
		{
			SphereCollider sphere = Add<SphereCollider>("Bubble");
			FSMOwner owner = Graph(sphere.gameObject,
				new SetProperty_SphereCollider_enabled { value = false },
				new SetProperty_Transform_position { value = new Vector3(1f, 2f, 3f) },
				new SetProperty_Transform_localEulerAngles { value = new Vector3(0f, 90f, 0f) });

			Frames(1);

			Assert.False(sphere.enabled);
			Assert.Equal(new Vector3(1f, 2f, 3f), sphere.transform.position);
			Assert.Equal(90f, sphere.transform.localEulerAngles.y, 3);
			Assert.False(owner.isRunning);
		}

		[Fact]
		public void TSK_04_ComponentAndRigidbodyTasksStopTheFall()
		{
			Rigidbody body = Add<Rigidbody>("Boulder");
			BoxCollider box = body.gameObject.AddComponent<BoxCollider>();
			Animator animator = body.gameObject.AddComponent<Animator>();
			Graph(body.gameObject,
				new SetProperty_BoxCollider_enabled { value = false },
				new SetProperty_Animator_enabled { value = false },
				new SetProperty_Rigidbody_useGravity { value = false },
				new SetProperty_Rigidbody_angularVelocity { value = new Vector3(0f, 2f, 0f) });

			Seconds(0.5f);

			Assert.False(box.enabled);
			Assert.False(animator.enabled);
			Assert.Equal(0f, body.position.y, 4);
			Assert.True(Mathf.Abs(body.rotation.eulerAngles.y) > 1f);

			SimpleRotate spinner = Add<SimpleRotate>("Spinner");
			spinner.spinspeedy = 90f;
			ObjectBob bob = spinner.gameObject.AddComponent<ObjectBob>();
			Frames(10);
			Graph(spinner.gameObject, new SetProperty_SimpleRotate_enabled { value = false }, new SetProperty_ObjectBob_enabled { value = false });
			Frames(1);
			float stoppedAt = spinner.transform.eulerAngles.y;
			Seconds(0.25f);
			Assert.True(stoppedAt > 1f);
			Assert.Equal(stoppedAt, spinner.transform.eulerAngles.y, 3);
			Assert.False(bob.enabled);
			Assert.Equal(Vector3.zero, spinner.transform.localPosition);

			Rigidbody frozen = Add<Rigidbody>("Frozen");
			Graph(frozen.gameObject, new SetProperty_Rigidbody_isKinematic { value = true });
			Seconds(0.5f);
			Assert.Equal(0f, frozen.position.y, 4);
		}

		[Fact]
		public void TSK_05_FogLightAndPostProcessTasks()
		{
			FogManager fog = Add<FogManager>("Fog");
			FogSetup misty = new FogSetup { Colour = Color.blue, Density = 0.5f, Mode = FogMode.Exponential };
			Light sun = Add<Light>("Sun");
			PostProcessVolume volume = sun.gameObject.AddComponent<PostProcessVolume>();
			PostProcessProfile night = ScriptableObject.CreateInstance<PostProcessProfile>();
			FSMOwner owner = Graph(sun.gameObject,
				new SetProperty_Light_intensity { value = 0.25f },
				new SetProperty_Light_color { value = Color.red },
				new SetProperty_PostProcessVolume_profile { value = night },
				new ChangeFogSettings { fogSetup = misty, transitionTime = 1f },
				new GetProperty_RenderSettings_fogColor { value = Var<Color>("FogAtStart") });

			Frames(1);
			Assert.Equal(0.25f, sun.intensity);
			Assert.Equal(Color.red, sun.color);
			Assert.Same(night, volume.profile);
			Assert.NotEqual(Color.blue, Value<Color>(owner, "FogAtStart"));

			Seconds(0.5f);
			Assert.InRange(RenderSettings.fogDensity, 0.1f, 0.45f);
			Seconds(0.6f);
			Assert.Equal(Color.blue, RenderSettings.fogColor);
			Assert.Equal(0.5f, RenderSettings.fogDensity, 4);

			Graph(new GameObject("Reset"), new ResetFogSettings());
			Frames(2);
			Assert.Equal(fog.AboveWaterFog.Colour, RenderSettings.fogColor);
		}

		[Fact]
		public void TSK_05_TweenEnvironmentLightingGradient()
		{
			RenderSettings.ambientSkyColor = Color.black;
			RenderSettings.ambientEquatorColor = Color.black;
			RenderSettings.ambientGroundColor = Color.black;
			TweenParams overOneSecond = new TweenParams { Mode = TweenMode.Once, Ease = ETweens.Linear, Duration = 1f };
			FSMOwner owner = Graph(new GameObject("Dawn"),
				new TweenEnvironmentLightingGradient { TweenParams = overOneSecond, SkyColor = Color.white, EquatorColor = Color.red, GroundColor = Color.blue });

			Seconds(0.5f);
			Assert.Equal(AmbientMode.Trilight, RenderSettings.ambientMode);
			Assert.InRange(RenderSettings.ambientSkyColor.r, 0.3f, 0.7f);
			Assert.True(owner.isRunning);
			Seconds(0.6f);
			Assert.False(owner.isRunning);
			Assert.Equal(Color.white, RenderSettings.ambientSkyColor);
			Assert.Equal(Color.red, RenderSettings.ambientEquatorColor);
			Assert.Equal(Color.blue, RenderSettings.ambientGroundColor);

			FSMOwner dusk = Graph(new GameObject("Dusk"),
				new TweenEnvironmentLightingGradient { TweenParams = overOneSecond, SkyColor = Color.black, EquatorColor = Color.black, GroundColor = Color.black, WaitActionFinish = false });
			Frames(2);
			Assert.False(dusk.isRunning);
			Seconds(1.1f);
			Assert.Equal(Color.black, RenderSettings.ambientSkyColor);
		}

		static MaterialManager FadeableMaterial(GameObject go, out Material shared)
		{
			shared = new Material(Shader.Find("Standard"));
			MeshRenderer renderer = go.AddComponent<MeshRenderer>();
			renderer.sharedMaterial = shared;
			MaterialManager manager = go.AddComponent<MaterialManager>();
			manager.sharedMaterials = new[] { shared };
			manager.rendererMaps = new[] { new MaterialManager.RendererMap { renderer = renderer, materials = new[] { 0 } } };
			return manager;
		}

		[Fact]
		public void TSK_06_MaterialTasksChangeShaderValuesAndFade()
		{
			MeshRenderer tinted = Add<MeshRenderer>("Tinted");
			Material paint = new Material(Shader.Find("Standard"));
			paint.SetColor("_Tint", new Color(1f, 0.5f, 0.5f, 1f));
			tinted.material = paint;
			Graph(tinted.gameObject,
				new OperateMaterialPropertyColour { PropertyID = "_Tint", Operation = OperationMethod.Multiply, Value = new Color(0.5f, 0.5f, 1f, 1f), MaterialIndices = new List<int>() },
				new OperateMaterialPropertyFloat { PropertyID = "_Glow", Operation = OperationMethod.Add, Value = 2f, MaterialIndices = new List<int>() });
			Frames(1);
			Assert.Equal(new Color(0.5f, 0.25f, 0.5f, 1f), tinted.material.GetColor("_Tint"));
			Assert.Equal(2f, tinted.material.GetFloat("_Glow"));

			GameObject ghost = new GameObject("Ghost");
			ghost.SetActive(false);
			Material shared;
			MaterialManager manager = FadeableMaterial(ghost, out shared);
			ObjectFade fade = ghost.AddComponent<ObjectFade>();
			fade.MaterialManager = manager;
			fade.StartFadingIn = false;
			fade.FadeOutDuration = 0.5f;
			ghost.SetActive(true);
			FSMOwner owner = Graph(ghost, new FadeObject { FadeType = FadeObject.EFadeType.FadeOut, WaitForFadeToFinish = true });

			Seconds(0.25f);
			Assert.True(owner.isRunning);
			Seconds(0.4f);
			Assert.False(owner.isRunning);
		}

		[Fact]
		public void TSK_07_GameObjectTasksActivateCountLayerAndTeleport()
		{
			GameObject a = new GameObject("A");
			GameObject b = new GameObject("B");
			GameObject c = new GameObject("C");
			GameObject traveller = new GameObject("Traveller");
			Transform exit = new GameObject("Exit").transform;
			exit.position = new Vector3(10f, 0f, -2f);
			GameObject root = new GameObject("Director");
			new GameObject("Child").AddComponent<BoxCollider>().transform.SetParent(root.transform);
			root.AddComponent<Blackboard>().AddVariable("Boxes", new List<BoxCollider>());

			FSMOwner owner = Graph(root,
				new SetObjectsActive { ObjectsToSetActive = new List<GameObject> { a, null, c }, Active = false },
				new GetActiveObjectCount { Objects = new List<GameObject> { a, b, c }, ObjectCount = Var<int>("ActiveCount") },
				new SetGameObjectLayer { Layer = 9 },
				new Teleport { ObjectToTeleport = traveller, Destination = exit });
			State(owner, "Gather", new GetComponentsInChildren<BoxCollider> { SaveAs = Var<List<BoxCollider>>("Boxes") });
			owner.behaviour.startState.AddTransition(owner.behaviour.GetStateWithName("Gather"));

			Frames(4);

			Assert.False(a.activeSelf);
			Assert.True(b.activeSelf);
			Assert.False(c.activeSelf);
			Assert.Equal(1, Value<int>(owner, "ActiveCount"));
			Assert.Equal(9, root.layer);
			Assert.Equal(exit.position, traveller.transform.position);
			Assert.Single(Value<List<BoxCollider>>(owner, "Boxes"));

			Add<GameObjectPooler>("Pooler");
			GameObject egg = new GameObject("Egg");
			egg.AddComponent<PoolableGameObject>();
			egg.SetActive(false);
			List<Transform> points = new List<Transform>();
			for (int i = 0; i < 3; i++)
			{
				points.Add(new GameObject("Point").transform);
				points[i].position = new Vector3(i, 0f, 0f);
			}
			GameObject nest = new GameObject("Nest");
			nest.AddComponent<Blackboard>().AddVariable("Eggs", new List<GameObject>());
			FSMOwner spawner = Graph(nest, new SpawnXofY { NumToSpawn = 2, WhatToSpawn = egg, SpawnAtRandomPoints = false, SpawnPoints = points, StoreResultInList = Var<List<GameObject>>("Eggs") });
			Frames(1);
			List<GameObject> eggs = Value<List<GameObject>>(spawner, "Eggs");
			Assert.Equal(points[0].position, eggs[0].transform.position);
			Assert.Equal(points[1].position, eggs[1].transform.position);
		}

		[Fact]
		public void TSK_08_TransformTasksTurnMeasureAndPickNearest()
		{
			GameObject near = new GameObject("Near");
			near.transform.position = new Vector3(0f, 0f, 3f);
			GameObject far = new GameObject("Far");
			far.transform.position = new Vector3(0f, 0f, 20f);
			GameObject watcher = new GameObject("Watcher");
			watcher.transform.position = Vector3.zero;
			watcher.AddComponent<Blackboard>().AddVariable("Points", new List<Transform> { far.transform, near.transform });

			FSMOwner owner = Graph(watcher,
				new LookAtPosition { lookPosition = new Vector3(5f, 0f, 0f) },
				new GetDistanceVector3 { target = new Vector3(0f, 4f, 3f), saveAs = Var<float>("Distance") },
				new GetNearestPoint { points = Var<List<Transform>>("Points"), saveAsTransform = Var<Transform>("Nearest"), saveAsVector3 = Var<Vector3>("NearestAt"), saveDistanceAs = Var<float>("NearestDistance") },
				new GetFurthestPoint { points = Var<List<Transform>>("Points"), saveAsTransform = Var<Transform>("Furthest") });
			Frames(1);

			Assert.Equal(90f, watcher.transform.eulerAngles.y, 2);
			Assert.Equal(5f, Value<float>(owner, "Distance"), 4);
			Assert.Same(near.transform, Value<Transform>(owner, "Nearest"));
			Assert.Equal(3f, Value<float>(owner, "NearestDistance"), 4);
			Assert.Same(far.transform, Value<Transform>(owner, "Furthest"));

			GameObject walker = new GameObject("Walker");
			FSMOwner walk = Graph(walker, new MoveInDirection { Direction = Vector3.forward, Speed = 2f, Duration = 0.5f });
			Seconds(0.75f);
			Assert.False(walk.isRunning);
			Assert.InRange(walker.transform.position.z, 0.95f, 1.1f);
			walk.StopBehaviour();
			walk.StartBehaviour();
			Seconds(0.75f);
			Assert.InRange(walker.transform.position.z, 1.95f, 2.2f);

			GameObject tilted = new GameObject("Tilted");
			Graph(tilted, new SetAxisRotation { RotateZ = true, ZRotation = 45f, Local = true });
			Frames(1);
			Assert.Equal(45f, tilted.transform.localEulerAngles.z, 2);

			GameObject turret = new GameObject("Turret");
			GameObject mark = new GameObject("Mark");
			mark.transform.position = new Vector3(5f, 0f, 0f);
			Graph(turret, new RotateAroundAxis { target = mark, orientateWithSurface = true, speed = 20f });
			Frames(3);
			Assert.InRange(turret.transform.eulerAngles.y, 10f, 90f);
		}

		[Fact]
		public void TSK_09_BlackboardValueTasksConvertAndOperate()
		{
			GameObject go = new GameObject("Maths");
			Blackboard bb = go.AddComponent<Blackboard>();
			bb.AddVariable("Lives", 3);
			bb.AddVariable("Ready", false);
			FSMOwner owner = Graph(go,
				new IntegerToFloat { IntegerInput = Var<int>("Lives"), FloatOutput = Var<float>("LivesF") },
				new OperateFloat { valueA = Var<float>("LivesF"), valueB = 1.5f, operation = OperationMethod.Multiply, saveAs = Var<float>("Scaled") },
				new RoundFloatToInt { Value = Var<float>("Scaled"), SaveAs = Var<int>("Rounded") },
				new InvertBoolean { Value = Var<bool>("Ready"), SaveAs = Var<bool>("Ready") },
				new OperateVector3 { vectorA = new Vector3(1f, 2f, 3f), vectorB = Vector3.one, operation = OperationMethod.Subtract, saveAs = Var<Vector3>("Offset") },
				new Vector4ToColour { Value = new Vector4(1f, 0.5f, 0f, 1f), SaveAs = Var<Color>("Tint") });

			Frames(1);

			Assert.Equal(3f, Value<float>(owner, "LivesF"));
			Assert.Equal(4.5f, Value<float>(owner, "Scaled"));
			Assert.Equal(4, Value<int>(owner, "Rounded"));
			Assert.True(Value<bool>(owner, "Ready"));
			Assert.Equal(new Vector3(0f, 1f, 2f), Value<Vector3>(owner, "Offset"));
			Assert.Equal(new Color(1f, 0.5f, 0f, 1f), Value<Color>(owner, "Tint"));
		}

		[Fact]
		public void TSK_09_GameStatTasksSetIncrementAndRead()
		{
			GameStatManager stats = Add<GameStatManager>("Game Stats");
			int updates = 0;
			EventDispatcher<GameStatUpdatedEvent>.EventCallback counted = e => updates++;
			EventDispatcher<GameStatUpdatedEvent>.Subscribe(counted);
			GameObject go = new GameObject("Stat Keeper");
			FSMOwner owner = Graph(go,
				new SetGameStat { Stat = EGameStats.FoundMapClue, Change = SetGameStat.EStatChange.Set, NewValue = 4 },
				new SetGameStat { Stat = EGameStats.TonicFirstUse, Change = SetGameStat.EStatChange.Increment });
			State(owner, "Read", new GetGameStatValue { GameStat = EGameStats.FoundMapClue, SaveAs = Var<int>("Clues") });
			owner.behaviour.startState.AddTransition(owner.behaviour.GetStateWithName("Read"));

			Frames(3);
			EventDispatcher<GameStatUpdatedEvent>.Unsubscribe(counted);

			Assert.Equal(4, stats.GetCurrentValue(EGameStats.FoundMapClue));
			Assert.Equal(1, stats.GetCurrentValue(EGameStats.TonicFirstUse));
			Assert.Equal(2, updates);
			Assert.Equal(4, Value<int>(owner, "Clues"));
		}

		[Fact]
		public void TSK_10_BlackboardMathsTasksChangeVariables()
		{
			GameObject go = new GameObject("Blackboard Maths");
			Blackboard bb = go.AddComponent<Blackboard>();
			bb.AddVariable("Speed", 12f);
			FSMOwner owner = Graph(go,
				new ClampFloat { Value = Var<float>("Speed"), Min = 0f, Max = 10f, SaveAs = Var<float>("Speed") },
				new NormaliseFloat { Value = Var<float>("Speed"), RangeMin = 5f, RangeMax = 15f, SaveAs = Var<float>("Normalised") },
				new ComposeVector4 { X = 1f, Y = 2f, Z = Var<float>("Normalised"), W = 4f, SaveAs = Var<Vector4>("Packed") },
				new OperateColour { ValueA = Color.white, ValueB = new Color(0.5f, 0.5f, 0.5f, 1f), Operation = OperationMethod.Subtract, SaveAs = Var<Color>("Dimmed") },
				new TweenFloatWithCurve { From = 0f, To = 10f, Duration = 1f, Curve = AnimationCurve.Linear(0f, 0f, 1f, 1f), SaveAs = Var<float>("Tweened") });

			Frames(1);
			Assert.Equal(10f, Value<float>(owner, "Speed"));
			Assert.Equal(0.5f, Value<float>(owner, "Normalised"));
			Assert.Equal(new Vector4(1f, 2f, 0.5f, 4f), Value<Vector4>(owner, "Packed"));
			Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0f), Value<Color>(owner, "Dimmed"));

			Seconds(0.5f);
			Assert.InRange(Value<float>(owner, "Tweened"), 4f, 6f);
			Seconds(0.6f);
			Assert.Equal(10f, Value<float>(owner, "Tweened"));
			Assert.False(owner.isRunning);
		}

		[Fact]
		public void TSK_10_PersistedWaitSurvivesAGraphRestart()
		{
			GameObject go = new GameObject("Waiter");
			go.AddComponent<Blackboard>().AddVariable("Remaining", 1f);
			FSMOwner owner = Graph(go, new PersistedWait { Timer = Var<float>("Remaining") });

			Seconds(0.6f);
			owner.StopBehaviour();
			Assert.InRange(Value<float>(owner, "Remaining"), 0.3f, 0.5f);

			owner.StartBehaviour();
			Seconds(0.3f);
			Assert.True(owner.isRunning);
			Seconds(0.2f);
			Assert.False(owner.isRunning);
		}

		[Fact]
		public void TSK_11_SkipCutsceneIsTrueOnlyInTests()
		{
			GameObject go = new GameObject("Cutscene");
			FSMOwner owner = Graph(go);
			((ActionState)owner.behaviour.startState).repeatStateActions = true;
			ActionState skipped = State(owner, "Skipped");
			skipped.repeatStateActions = true;
			owner.behaviour.startState.AddTransition(skipped, new CheckSkipCutscene());

			bool wasRunning = TestHelpers.TestsRunning;
			try
			{
				TestHelpers.TestsRunning = false;
				Frames(3);
				Assert.Equal("Run", owner.currentRootStateName);
				TestHelpers.TestsRunning = true;
				Frames(1);
				Assert.Equal("Skipped", owner.currentRootStateName);
			}
			finally
			{
				TestHelpers.TestsRunning = wasRunning;
			}
		}

		[Fact]
		public void TSK_11_InputTasksWaitForAnyInputAndTheTonicButton()
		{
			Add<SystemManager>("System");
			TestPlayer.Spawn(Vector3.zero, false);
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.MainPlayer);

			FSMOwner owner = Graph(new GameObject("Title"), new WaitForAnyInput { playerType = PlayerType.MainPlayer });
			ActionState ready = State(owner, "Ready");
			ready.repeatStateActions = true;
			ActionState drank = State(owner, "Drank");
			drank.repeatStateActions = true;
			owner.behaviour.startState.AddTransition(ready);
			ready.AddTransition(drank, new CheckTonicButtonPressed());

			Frames(3);
			Assert.Equal("Run", owner.currentRootStateName);
			pad.SetButtonState(RewiredConsts.Action.Jump, true);
			Frames(2);
			pad.SetButtonState(RewiredConsts.Action.Jump, false);
			Assert.Equal("Ready", owner.currentRootStateName);

			pad.SetButtonState(RewiredConsts.Action.TonicAction, true);
			Frames(3);
			Assert.Equal("Drank", owner.currentRootStateName);
		}

		static FSMOwner Listener(string name, string eventName)
		{
			FSMOwner owner = Graph(new GameObject(name));
			((ActionState)owner.behaviour.startState).repeatStateActions = true;
			ActionState heard = State(owner, "Heard");
			heard.repeatStateActions = true;
			owner.behaviour.startState.AddTransition(heard, new CheckEvent { eventName = eventName });
			return owner;
		}

		[Fact]
		public void TSK_12_GraphFlowEventsStopAndVideo()
		{
			FSMOwner first = Listener("First", "Open");
			FSMOwner second = Listener("Second", "Open");
			FSMOwner third = Listener("Third", "Open");
			GameObject director = new GameObject("Director");
			FSMOwner owner = Graph(director,
				new SendEventToMultiple { eventName = "Open", graphOwners = new List<GraphOwner> { first, second } },
				new SetFSMEnabled { StateMachineOwner = third, Enabled = false },
				new SetProperty_FSMOwner_enabled { value = false });

			Frames(3);

			Assert.Equal("Heard", first.currentRootStateName);
			Assert.Equal("Heard", second.currentRootStateName);
			Assert.False(third.isRunning);
			Assert.False(owner.enabled);
		}

		[Fact]
		public void TSK_12_SceneToBlackWaitsForTheFade()
		{
			HudSilhouetteController fade = UiTests.HudSilhouette();
			Canvas canvas = fade.Canvas;
			Frames(3);

			FSMOwner owner = Graph(new GameObject("Cutscene"), new SceneToBlack { Animation = SceneToBlack.EAnimations.SceneToBlack });
			ActionState black = State(owner, "Black");
			black.repeatStateActions = true;
			ActionState back = State(owner, "Back", new SceneToBlack { Animation = SceneToBlack.EAnimations.BlackToScene });
			back.repeatStateActions = true;
			owner.behaviour.startState.AddTransition(black);
			black.AddTransition(back, new CheckEvent { eventName = "Return" });

			Frames(2);
			Assert.True(fade.IsAnimating);
			Assert.Equal("Run", owner.currentRootStateName);
			Seconds(1f);
			Assert.True(fade.IsFadeOut);
			Assert.True(canvas.enabled);
			Assert.Equal("Black", owner.currentRootStateName);

			owner.SendEvent("Return");
			Seconds(1f);
			Assert.True(fade.IsFadeIn);
			Assert.False(canvas.enabled);
		}

		[Fact]
		public void TSK_12_ShowVideoPlaysToTheEnd()
		{
			VideoController screen = Add<VideoController>("Video Screen");
			screen.VideoImage = Add<UnityEngine.UI.RawImage>("Video Image");
			MovieTexture intro = new MovieTexture(0.5f);
			FSMOwner owner = Graph(new GameObject("Intro"), new ShowVideo { Video = intro });

			Seconds(0.25f);
			Assert.True(owner.isRunning);
			Assert.True(intro.isPlaying);
			Assert.Same(intro, screen.VideoImage.texture);
			Seconds(0.35f);
			Assert.False(owner.isRunning);
			Assert.False(screen.VideoImage.gameObject.activeSelf);
		}

		[Fact]
		public void TSK_13_BatteryDockNotifiesListenersAndTriggerResets()
		{
			FSMOwner door = Graph(new GameObject("Door"));
			((ActionState)door.behaviour.startState).repeatStateActions = true;
			ActionState open = State(door, "Open");
			open.repeatStateActions = true;
			door.behaviour.startState.AddTransition(open, new CheckBatteryDockStatus { Active = true });
			open.AddTransition(door.behaviour.startState, new CheckBatteryDockStatus { Active = false });

			Animator animator = Add<Animator>("Dock");
			animator.SetTrigger("Charge");
			GameObject dock = animator.gameObject;
			dock.AddComponent<Blackboard>().AddVariable("Docked", true);
			FSMOwner owner = Graph(dock,
				new MecanimResetTrigger { parameter = "Charge" },
				new NotifyBatteryDockStatus { Activated = Var<bool>("Docked"), Listeners = new List<FSMOwner> { door } });

			Frames(3);
			Assert.False(animator.GetBool("Charge"));
			Assert.Equal("Open", door.currentRootStateName);

			owner.blackboard.SetValue("Docked", false);
			owner.StartBehaviour();
			Frames(2);
			Assert.Equal("Run", door.currentRootStateName);
		}
	}
}
