using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PlcTests : TestScene
	{
		[Fact]
		public void PLC_01_PlayerStartsIn3DOr2DControlHoldsStillWhileDisabledAndDies()
		{
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);
			BoxCollider floor = Add<BoxCollider>("Floor");
			floor.size = new Vector3(100f, 1f, 100f);
			floor.center = new Vector3(0f, -0.5f, 0f);
			List<PlayerSetControlDimensionsEvent.DimensionsType> dimensions = new List<PlayerSetControlDimensionsEvent.DimensionsType>();
			logic.MyObjectEventDispatcher.Subscribe<PlayerSetControlDimensionsEvent>(e => dimensions.Add(e.ControlDimensions));
			Assert.False(logic.enabled);

			TestPlayer.StartLevel(logic, false);
			Assert.True(logic.enabled);
			Assert.Same(logic.States.State3DIdle, logic.StateLogic.GetState());
			Assert.Equal(InputStickXZ.InputStickState.Dynamic8WayClamping, logic.InputStore.MoveStick.GetStickState());

			Object.Destroy(WorldInfo.instance.gameObject);
			Frames(1);
			TestPlayer.StartLevel(logic, true);
			Assert.Same(logic.States.State2DIdle, logic.StateLogic.GetState());
			Assert.Equal(InputStickXZ.InputStickState.Input2D, logic.InputStore.MoveStick.GetStickState());
			Assert.Equal(new[] { PlayerSetControlDimensionsEvent.DimensionsType.Control3D, PlayerSetControlDimensionsEvent.DimensionsType.Control2D }, dimensions);

			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			logic.RegisterDisableMovementAndActionsRequest();
			logic.RegisterDisableMovementAndActionsRequest();
			pad.SetAxisValue(0, 1f);
			Seconds(0.3f);
			logic.UnregisterDisableMovementAndActionsRequest();
			Seconds(0.3f);
			Assert.Equal(0f, logic.transform.position.x, 2);
			Assert.False(logic.IsMovementEnabled());
			Assert.True(logic.MyPlayerAttackable.IsInvulnerable);
			logic.UnregisterDisableMovementAndActionsRequest();
			Seconds(0.3f);
			Assert.True(logic.transform.position.x > 0.2f);
			Assert.False(logic.MyPlayerAttackable.IsInvulnerable);

			int killed = 0;
			EventDispatcher<PlayerKilledEvent>.Subscribe(e => killed++);
			logic.MyHealth.SubtractHealth(logic.MyHealth.CurrentHealth);
			Frames(1);
			Assert.Same(logic.States.State2DDead, logic.StateLogic.GetState());
			Assert.Equal(1, killed);
		}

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

		[Fact]
		public void PLC_30_ModelTransformScale()
		{
			GameObject character = new GameObject("Character");
			character.SetActive(false);
			GameObject head = new GameObject("Head");
			head.transform.SetParent(character.transform, false);
			ModelHookID headHook = ScriptableObject.CreateInstance<ModelHookID>();
			ModelHookLookup lookup = character.AddComponent<ModelHookLookup>();
			lookup.Hooks.Add(new ModelHookLookup.ModelHook { HookID = headHook, Transform = head.transform });
			ModelTransformScaleOverrider overrider = character.AddComponent<ModelTransformScaleOverrider>();
			character.SetActive(true);
			ModelTransformScale bigHead = ScriptableObject.CreateInstance<ModelTransformScale>();
			JsonUtility.FromJsonOverwrite("{\"mUniformScale\":2.0}", bigHead);
			ModelTransformScale squash = ScriptableObject.CreateInstance<ModelTransformScale>();
			JsonUtility.FromJsonOverwrite("{\"UseUniformScale\":false,\"mNonUniformScale\":{\"x\":1.0,\"y\":0.5,\"z\":1.0}}", squash);
			List<ModelTransformScale> added = new List<ModelTransformScale>();
			int removed = 0;
			EventDispatcher<ModelTransformScaleAddedEvent>.EventCallback onAdded = e => added.Add(e.ModelTransformScale);
			EventDispatcher<ModelTransformScaleRemovedEvent>.EventCallback onRemoved = e => removed++;
			EventDispatcher<ModelTransformScaleAddedEvent>.Subscribe(onAdded);
			EventDispatcher<ModelTransformScaleRemovedEvent>.Subscribe(onRemoved);
			Frames(1);
			Assert.False(overrider.enabled);

			overrider.AddScaleModifier(headHook, bigHead);
			overrider.AddScaleModifier(headHook, squash);
			Frames(2);
			Assert.Equal(new Vector3(2f, 1f, 2f), head.transform.localScale);
			overrider.RemoveScaleModifier(headHook, bigHead);
			Frames(1);
			Assert.Equal(new Vector3(1f, 0.5f, 1f), head.transform.localScale);
			overrider.RemoveScaleModifier(headHook, squash);
			Frames(1);
			EventDispatcher<ModelTransformScaleAddedEvent>.Unsubscribe(onAdded);
			EventDispatcher<ModelTransformScaleRemovedEvent>.Unsubscribe(onRemoved);
			Assert.Equal(Vector3.one, head.transform.localScale);
			Assert.False(overrider.enabled);
			Assert.Equal(new[] { bigHead, squash }, added);
			Assert.Equal(2, removed);
		}

		[Fact]
		public void PLC_20_InputStoreTurnsRewiredButtonsIntoTimedInputButtons()
		{
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, false);
			PlayerInputStore store = logic.InputStore;
			Rewired.Player pad = TestPlayer.Pad;
			InputButton jump = store.GetInputButton(RewiredConsts.Action.Jump);
			Assert.Same(store.Jump, jump);
			int presses = 0;
			jump.RegisterOnPressedCallback(() => presses++);

			pad.SetButtonState(RewiredConsts.Action.Jump, true);
			Frames(1);
			Assert.True(jump.isPressedDown);
			Assert.True(jump.isHeld);
			Frames(1);
			Assert.False(jump.isPressedDown);
			Assert.True(jump.isHeld);
			Assert.True(jump.IsPressedDownRecently(0.1f));
			Frames(30);
			Assert.False(jump.IsPressedDownRecently(0.1f));
			Assert.True(jump.IsPressedDownLongerThan(0.3f));
			pad.SetButtonState(RewiredConsts.Action.Jump, false);
			Frames(1);
			Assert.False(jump.isHeld);
			Assert.Equal(1, presses);
			Assert.Equal(1u, jump.InputPressedID);

			store.SetFakedInputAllButtons(true);
			store.Crouch.SetFakedInput(true, true);
			Frames(1);
			Assert.True(store.Crouch.isPressedDown);
			logic.RegisterDisableMovementAndActionsRequest();
			Frames(1);
			Assert.False(store.Crouch.isHeld);
			Assert.Null(store.GetInputButton(RewiredConsts.Action.Pause));
		}

		[Fact]
		public void PLC_04_StateMachineChangesStateOnItsNextUpdateAndTellsTheObject()
		{
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, false);
			PlayerStates states = logic.States;
			List<string> changes = new List<string>();
			logic.MyObjectEventDispatcher.Subscribe<CharStateChangedEvent>(e => changes.Add(e.FromState.Name + ">" + e.ToState.Name));

			logic.StateLogic.SetState(states.StateNone);
			Assert.True(logic.StateLogic.IsWaitingToChangeState());
			Assert.Same(states.State3DIdle, logic.StateLogic.GetState());
			Assert.Same(states.StateNone, logic.StateLogic.GetNewOrCurrentState());
			Assert.Empty(changes);
			Frames(1);
			Assert.False(logic.StateLogic.IsWaitingToChangeState());
			Assert.Same(states.StateNone, logic.StateLogic.GetState());
			Assert.Equal("StateNone", logic.StateLogic.Inspect.currentStateName);
			logic.StateLogic.SetState(states.State3DIdle);
			Frames(1);
			logic.StateLogic.SetState(states.State3DIdle);
			Assert.True(logic.StateLogic.IsWaitingToChangeState());
			Assert.Equal(new[] { "State3DIdle>StateNone", "StateNone>State3DIdle" }, changes);
		}

		[Fact]
		public void PLC_05_PlayAnimStateHoldsStickAndRotationUntilItExits()
		{
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, false);
			PlayerAsk ask = logic.GetComponent<PlayerAsk>();
			TestPlayer.Pad.SetAxisValue(1, 1f);
			Frames(1);
			Assert.NotEqual(Vector3.zero, logic.InputStore.MoveStick.InputVectorXZCameraAdjusted);

			ask.SetAppropriatePlayAnimState();
			Frames(1);
			Assert.Same(logic.States.StatePlayAnim, logic.StateLogic.GetState());
			Assert.True(logic.Motion.IsXZInputDisabled);
			Assert.False(logic.Rotate.GetRotationWriteEnabled());
			Vector3 held = logic.transform.position;
			Seconds(0.3f);
			Assert.Equal(held.z, logic.transform.position.z, 2);
			Assert.False(logic.States.StatePlayAnim.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.IsIdleState));
			Assert.True(logic.States.State3DIdle.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.IsIdleState | StateFlagMask.Flags.CanBeInteractedWith));

			ask.SetAppropriateIdleState();
			Frames(1);
			Assert.False(logic.Motion.IsXZInputDisabled);
			Assert.True(logic.Rotate.GetRotationWriteEnabled());
			Seconds(0.3f);
			Assert.True(logic.transform.position.z > held.z + 0.2f);
		}

		[Fact]
		public void PLC_06_PlayerAskSuspendsWarpsAndKillsThePlayer()
		{
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);
			PlayerAsk ask = logic.GetComponent<PlayerAsk>();
			Frames(1);
			Assert.False(ask.IsDead());
			Assert.True(ask.IsCurrentStateMaskFlag(StateFlagMask.Flags.IsIdleState));

			ask.SetSuspended(true);
			Assert.True(logic.MyRigidbody.isKinematic);
			Assert.False(logic.IsMovementEnabled());
			ask.SetSuspended(false);
			Assert.False(logic.MyRigidbody.isKinematic);
			Assert.True(logic.IsMovementEnabled());

			ask.ForcePosition(new Vector3(3f, 1f, 2f), 90f);
			Assert.Equal(new Vector3(3f, 1f, 2f), logic.transform.position);
			ask.SetAppropriatePlayAnimState();
			Assert.Same(logic.States.StatePlayAnim, logic.StateLogic.GetNewOrCurrentState());

			ask.KillYourself();
			Assert.True(ask.IsDead());
			Assert.Same(logic.States.State2DDead, logic.StateLogic.GetNewOrCurrentState());
		}

		[Fact]
		public void PLC_03_PlayersRegisterAndTheLatestSpawnPointWins()
		{
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);
			Assert.Same(logic, PlayerManager.instance.GetPlayer(0));
			Assert.Same(logic, PlayerManager.instance.GetPlayer());

			PlayerSpawnPoint levelStart = AddSpawnPoint("LevelStart");
			Assert.True(PlayerSpawnPoint.exists);
			Assert.Same(levelStart.GetComponent<SpawnPoint>(), PlayerSpawnPoint.instance.SpawnPoint);
			PlayerSpawnPoint subLevelStart = AddSpawnPoint("SubLevelStart");
			Assert.Same(subLevelStart, PlayerSpawnPoint.instance);
			subLevelStart.gameObject.SetActive(false);
			Assert.False(PlayerSpawnPoint.exists);

			PlayerManager.instance.UnregisterPlayer(logic);
			Assert.Null(PlayerManager.instance.GetPlayer(0));
		}

		static PlayerSpawnPoint AddSpawnPoint(string name)
		{
			GameObject spawn = new GameObject(name);
			spawn.SetActive(false);
			spawn.AddComponent<SpawnPoint>();
			PlayerSpawnPoint spawnPoint = spawn.AddComponent<PlayerSpawnPoint>();
			spawn.SetActive(true);
			return spawnPoint;
		}

		[Fact]
		public void PLC_31_PlayerTakesAHitThenHoldsFurtherHitsUntilItsRecoveryWindowEnds()
		{
			AttackDataManager attackData = Add<AttackDataManager>("AttackDataManager");
			attackData.DefaultAttackData.Damage = 1;
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);
			GameObject spikes = new GameObject("Spikes");
			spikes.layer = Layers.LayerAttack.ID;
			spikes.AddComponent<BoxCollider>();
			spikes.AddComponent<Attacker>();
			Attack attack = spikes.AddComponent<Attack>();
			PlayerAttackable attackable = logic.GetComponent<PlayerAttackable>();
			AttackableCollider hit = logic.GetComponent<AttackableCollider>();
			int attacked = 0;
			logic.MyObjectEventDispatcher.Subscribe<PlayerAttackedEvent>(e => attacked++);
			Frames(1);
			int fullHealth = logic.MyHealth.CurrentHealth;

			hit.OnAttacked(new Attack.AttackHitInfo(attack, hit, 1));
			Assert.Equal(fullHealth - 1, logic.MyHealth.CurrentHealth);
			Assert.True(attackable.RecoveryWindowIsActive);
			hit.OnAttacked(new Attack.AttackHitInfo(attack, hit, 2));
			Assert.Equal(fullHealth - 1, logic.MyHealth.CurrentHealth);
			Assert.Equal(1, attacked);

			Seconds(attackable.RecoveryWindowModeDefaultDuration + 0.5f);
			Assert.Equal(fullHealth - 2, logic.MyHealth.CurrentHealth);
			Assert.Equal(2, attacked);
			Assert.True(attackable.RecoveryWindowIsActive);
		}

		[Fact]
		public void PLC_13_GravitySetsStackAndBlendUnderTheMotionsGravity()
		{
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);
			TestPlayer.StartMotion(logic, 8f, 10f);
			PlayerGravitySets gravity = logic.GravitySets;
			gravity.Gravity2DFlapFloat.Gravity = -20f;
			gravity.Gravity2DFlapFloat.LimitYDownwards = -5f;
			Assert.Equal(-85f, logic.Motion.MotionY.GetGravity());

			gravity.Push(gravity.Gravity2DFlapFloat);
			Assert.Equal(-20f, logic.Motion.MotionY.GetGravity());
			Assert.Equal(-5f, gravity.GetCurrentLimitYDownwards());
			gravity.BlendDynamic(gravity.GravityDefault, gravity.Gravity2DFlapFloat, 0.5f);
			gravity.Pop(gravity.Gravity2DFlapFloat);
			Assert.Equal(-52.5f, logic.Motion.MotionY.GetGravity(), 3);
			logic.Motion.MotionY.GravityOverride = 0f;
			logic.Motion.MotionY.IsGravityOverriden = true;
			Assert.Equal(0f, logic.Motion.MotionY.GetGravity());
			logic.Motion.MotionY.IsGravityOverriden = false;
			gravity.ResetDynamicGravitySet();
			Assert.Equal(-85f, logic.Motion.MotionY.GetGravity());
		}

		// Motion and sensing
		[Fact]
		public void PLC_02_PhysicsStepHooksWrapEachFixedStepAndTheJointAttachesToABody()
		{
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, false);
			float fixedTime = Time.fixedTime;
			string before = logic.TickLog.Prefix();
			Frames(10);
			int steps = Mathf.RoundToInt((Time.fixedTime - fixedTime) / Time.fixedDeltaTime);
			Assert.StartsWith("F" + (int.Parse(before.Substring(1, before.IndexOf('-') - 1)) + steps) + "-", logic.TickLog.Prefix());

			Rigidbody crate = Add<Rigidbody>("Crate");
			crate.isKinematic = true;
			crate.transform.position = new Vector3(2f, 0f, 0f);
			Assert.False(logic.ConfigurableJointLogic.IsConnected());
			logic.ConfigurableJointLogic.ConnectBody(crate);
			Assert.Equal(ConfigurableJointMotion.Limited, logic.MyConfigurableJoint.xMotion);
			crate.transform.position = new Vector3(5f, 0f, 3f);
			Frames(3);
			Assert.Equal(3f, logic.transform.position.x, 2);
			Assert.Equal(3f, logic.transform.position.z, 2);
			Assert.True(logic.ConfigurableJointLogic.IsConnectedBodyActive());
			crate.gameObject.SetActive(false);
			Assert.False(logic.ConfigurableJointLogic.IsConnectedBodyActive());
			logic.ConfigurableJointLogic.DisconnectBody();
			crate.gameObject.SetActive(true);
			crate.transform.position = new Vector3(9f, 0f, 0f);
			Frames(3);
			Assert.Equal(ConfigurableJointMotion.Free, logic.MyConfigurableJoint.zMotion);
			Assert.Equal(3f, logic.transform.position.x, 2);
		}

		[Fact]
		public void PLC_07_VelocityChangesOfATickApplyOnceStayInsideTheClampingBoundsAndSpikesAreLimited()
		{
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, false);
			VelocityCache cache = logic.VelocityCache;
			cache.AddToExternalVelocity(new Vector3(0f, 0f, 3f));
			cache.AddToExternalVelocity(new Vector3(0f, 0f, 2f));
			Engine.Tick(Time.fixedDeltaTime);
			Assert.Equal(new Vector3(0f, 0f, 5f), cache.GetPreviouslyAppliedExternalVelocity());
			Assert.Equal(5f * Time.fixedDeltaTime, logic.transform.position.z, 3);
			Assert.Equal(0f, cache.GetVelocity().z, 3);
			Engine.Tick(Time.fixedDeltaTime);
			Assert.Equal(Vector3.zero, cache.GetPreviouslyAppliedExternalVelocity());
			Assert.Equal(5f * Time.fixedDeltaTime, logic.transform.position.z, 3);

			BoxCollider bounds = Add<BoxCollider>("CameraBounds");
			bounds.isTrigger = true;
			bounds.size = new Vector3(4f, 10f, 4f);
			cache.SetAxisClampingBounds(bounds);
			cache.SetAxisClampingMode(VelocityCache.AxisClampingMode.ModeDefault);
			TestPlayer.Pad.SetAxisValue(0, 1f);
			Seconds(1.5f);
			Assert.Equal(2f, logic.transform.position.x, 1);
			cache.ClearAxisClampingBounds();
			Seconds(0.5f);
			Assert.True(logic.transform.position.x > 3f);

			TestPlayer.Pad.SetAxisValue(0, 0f);
			Seconds(1f);
			Rigidbody boulder = Add<Rigidbody>("Boulder");
			boulder.gameObject.AddComponent<SphereCollider>();
			boulder.useGravity = false;
			boulder.mass = 100f;
			boulder.transform.position = logic.transform.position + new Vector3(3f, 1f, 0f);
			boulder.velocity = new Vector3(-30f, 0f, 0f);
			float biggestStep = 0f;
			for (int i = 0; i < 10; i++)
			{
				float before = cache.GetVelocityX();
				Engine.Tick(Time.fixedDeltaTime);
				biggestStep = Mathf.Max(biggestStep, before - cache.GetVelocityX());
			}
			Assert.InRange(biggestStep, 4f, 5.5f);
		}

		[Fact]
		public void PLC_08_HorizontalSpeedLerpsToTheMaxAndFollowsTheSlope()
		{
			BoxCollider slope = Add<BoxCollider>("Slope");
			slope.size = new Vector3(30f, 1f, 10f);
			slope.transform.position = new Vector3(30f, 0f, 0f);
			slope.transform.rotation = Quaternion.Euler(0f, 0f, 20f);
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, false);
			TestPlayer.StartMotion(logic, 8f, 10f);
			TestPlayer.Pad.SetAxisValue(0, 1f);
			Seconds(0.3f);
			float early = logic.VelocityCache.GetVelocityX();
			Assert.InRange(early, 1f, 6f);
			Seconds(1f);
			Assert.Equal(8f, logic.VelocityCache.GetVelocityX(), 3);
			Assert.Equal(0f, logic.VelocityCache.GetVelocityY(), 3);

			logic.MyPlayerAsk.ForcePosition(new Vector3(31f, 1.2f, 0f), 90f);
			Seconds(1.2f);
			Vector3 velocity = logic.VelocityCache.GetVelocity();
			Assert.Equal(Mathf.Tan(20f * Mathf.Deg2Rad), velocity.y / velocity.x, 2);
			Assert.Equal(8f, velocity.magnitude, 1);
			Assert.True(logic.transform.position.y > 2.5f);
		}

		[Fact]
		public void PLC_09_JumpHeightsComeFromTheDesignersHeightsAndLerpSetsStack()
		{
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, false);
			TestPlayer.StartMotion(logic, 8f, 10f);
			logic.JumpStatSets.L3DJump.HeightNoBoost = 1f;
			logic.JumpStatSets.L3DJump.HeightWithBoost = 3f;
			logic.JumpStatSets.L3DJump.WithBoostMinDuration = 0.05f;
			float tapped = JumpPeak(logic, 1);
			float held = JumpPeak(logic, 60);
			Assert.InRange(tapped, 1f, 1.25f);
			Assert.InRange(held, 2f, 3.5f);

			PlayerLerpSet quick = Object.Instantiate(logic.LerpSets.DefaultLerpSet);
			quick.Accel = new PlayerLerpSet.PlayerLerp { Move = ScriptableObject.CreateInstance<MoveLerp>(), Rotate = quick.Accel.Rotate };
			quick.Accel.Move.Acceleration = 100f;
			TestPlayer.Pad.SetAxisValue(0, 1f);
			Frames(2);
			logic.LerpSets.Push(quick);
			Seconds(0.15f);
			Assert.Equal(8f, logic.VelocityCache.GetVelocityX(), 2);
			logic.LerpSets.Pop(quick);
			Assert.Same(logic.LerpSets.DefaultLerpSet, logic.LerpSets.GetCurrentLerpSet());
			TestPlayer.Pad.SetAxisValue(0, 0f);
			Seconds(0.15f);
			Assert.InRange(logic.VelocityCache.GetVelocityX(), 5f, 7.5f);
		}

		static float JumpPeak(PlayerLogic logic, int heldFrames)
		{
			float start = logic.transform.position.y;
			float peak = start;
			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Jump, true);
			for (int i = 0; i < 90; i++)
			{
				if (i == heldFrames)
					TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Jump, false);
				Frames(1);
				peak = Mathf.Max(peak, logic.transform.position.y);
			}
			return peak - start;
		}

		[Fact]
		public void PLC_10_SpeedSetsScaleByTheSurfaceAndThePlayerFacesTheLastStickDirection()
		{
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);
			TestPlayer.StartMotion(logic, 8f, 100f);
			ObjectSurfaceSettings mud = Object.Instantiate(logic.Ground.DefaultObjectSurfaceSettings);
			mud.Movement = ScriptableObject.CreateInstance<ObjectSurfaceMovementSettings>();
			mud.Movement.MoveSpeedScalar = 0.5f;
			BoxCollider ground = Add<BoxCollider>("Mud");
			ground.size = new Vector3(100f, 1f, 100f);
			ground.center = new Vector3(0f, -0.5f, 0f);
			ground.gameObject.AddComponent<ObjectSurface>().Settings = mud;
			TestPlayer.StartLevel(logic, false);
			SpeedSet slow = ScriptableObject.CreateInstance<SpeedSet>();
			JsonUtility.FromJsonOverwrite("{\"MaxSpeedBase\":3}", slow);
			TestPlayer.Pad.SetAxisValue(0, 1f);
			Seconds(0.5f);
			Assert.Equal(4f, logic.VelocityCache.GetVelocityX(), 2);
			logic.SpeedSets.Push(slow);
			Seconds(0.3f);
			Assert.Equal(1.5f, logic.VelocityCache.GetVelocityX(), 2);
			logic.SpeedSets.Pop(slow);
			Seconds(0.3f);
			Assert.Equal(4f, logic.VelocityCache.GetVelocityX(), 2);

			TestPlayer.Pad.SetAxisValue(0, 0f);
			Seconds(0.5f);
			Assert.Same(logic.States.State3DIdle, logic.StateLogic.GetState());
			TestPlayer.Pad.SetAxisValue(1, -1f);
			Frames(1);
			TestPlayer.Pad.SetAxisValue(1, 0f);
			Seconds(0.5f);
			Assert.Equal(180f, logic.transform.eulerAngles.y, 1);
		}

		[Fact]
		public void PLC_11_RotationFacesTheStickIn2DWithMirroringAndYawsTowardItIn3D()
		{
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, true);
			Animator animator = logic.MyPlayerXFModels.GetAnimatorCurrent();
			TestPlayer.Pad.SetAxisValue(0, -1f);
			Seconds(0.5f);
			Assert.Equal(270f, logic.transform.eulerAngles.y, 1);
			Assert.Equal(-1f, PlayerAnimationHash.Parameter2DMirrorDirectionBTBlend.GetFloat(animator), 2);
			TestPlayer.Pad.SetAxisValue(0, 1f);
			Seconds(0.5f);
			Assert.Equal(90f, logic.transform.eulerAngles.y, 1);
			Assert.Equal(1f, PlayerAnimationHash.Parameter2DMirrorDirectionBTBlend.GetFloat(animator), 2);

			TestPlayer.Pad.SetAxisValue(0, 0f);
			Object.Destroy(WorldInfo.instance.gameObject);
			Frames(1);
			TestPlayer.StartLevel(logic, false);
			Assert.Equal(PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick, logic.Rotate.GetMode());
			TestPlayer.Pad.SetAxisValue(0, -0.7f);
			TestPlayer.Pad.SetAxisValue(1, -0.7f);
			Seconds(0.5f);
			Assert.Equal(225f, logic.transform.eulerAngles.y, 1);
		}

		[Fact]
		public void PLC_14_GroundCastsGiveTheSlopeAndEdgeAndThePlayerRidesAMovingPlatform()
		{
			BoxCollider slope = Add<BoxCollider>("Slope");
			slope.size = new Vector3(10f, 1f, 10f);
			slope.transform.position = new Vector3(30f, 0f, 0f);
			slope.transform.rotation = Quaternion.Euler(0f, 0f, 20f);
			BoxCollider platform = Add<BoxCollider>("Platform");
			platform.size = new Vector3(4f, 1f, 4f);
			platform.transform.position = new Vector3(-30f, 4.5f, 0f);
			Rigidbody platformBody = platform.gameObject.AddComponent<Rigidbody>();
			platformBody.useGravity = false;
			platformBody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
			platform.gameObject.AddComponent<GroundRigidbodyMover>();
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, false);
			Assert.True(logic.Ground.IsGrounded);
			Assert.Equal("Ground", logic.Ground.GroundObject.name);
			Assert.Equal(0f, logic.Ground.GetGroundedSlopeAngleDeg(), 2);

			logic.MyPlayerAsk.ForcePosition(new Vector3(30f, 1f, 0f), 0f);
			Frames(20);
			Assert.Same(slope.gameObject, logic.Ground.GroundObject);
			Assert.Equal(20f, logic.Ground.GetGroundedSlopeAngleDeg(), 1);

			logic.MyPlayerAsk.ForcePosition(new Vector3(-30f, 5f, 0f), 0f);
			Frames(10);
			Assert.Same(platform.gameObject, logic.Ground.GroundObject);
			platformBody.velocity = new Vector3(2f, 0f, 0f);
			Seconds(1f);
			Assert.True(platform.transform.position.x > -28.5f);
			Assert.InRange(logic.transform.position.x - platform.transform.position.x, -0.2f, 0.2f);

			logic.MyPlayerAsk.ForcePosition(new Vector3(49.5f, 0f, 0f), 90f);
			Object.Destroy(WorldInfo.instance.gameObject);
			Frames(1);
			TestPlayer.StartLevel(logic, true);
			Seconds(0.6f);
			Assert.True(logic.Ground.IsGrounded);
			Assert.True(logic.Ground.IsOnAnEdge);
			logic.MyPlayerAsk.ForcePosition(new Vector3(45f, 0f, 0f), 90f);
			Seconds(0.6f);
			Assert.False(logic.Ground.IsOnAnEdge);
		}

		[Fact]
		public void PLC_15_GroundedAndWaterEventsFireOnceAndALowCeilingKeepsTheCrouch()
		{
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, true);
			List<string> events = new List<string>();
			logic.MyObjectEventDispatcher.Subscribe<EnterGroundedEvent>(e => events.Add("grounded"));
			logic.MyObjectEventDispatcher.Subscribe<ExitGroundedEvent>(e => events.Add("air"));
			JumpPeak(logic, 1);
			Assert.Equal(new[] { "air", "grounded" }, events);

			CapsuleControllerConfig crouchConfig = ScriptableObject.CreateInstance<CapsuleControllerConfig>();
			crouchConfig.Height = 1f;
			crouchConfig.Center = new Vector3(0f, 0.5f, 0f);
			logic.States.State2DCrouch.CrouchConfig = crouchConfig;
			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Crouch, true);
			Seconds(0.5f);
			Assert.Same(logic.States.State2DCrouch, logic.StateLogic.GetState());
			BoxCollider ceiling = Add<BoxCollider>("Ceiling");
			ceiling.transform.position = new Vector3(0f, 2.3f, 0f);
			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Crouch, false);
			Frames(5);
			Assert.True(logic.Headroom.IsAvailableHeadroomLimited());
			Assert.Same(logic.States.State2DCrouch, logic.StateLogic.GetState());
			Object.Destroy(ceiling.gameObject);
			Frames(5);
			Assert.NotSame(logic.States.State2DCrouch, logic.StateLogic.GetState());

			List<string> water = new List<string>();
			logic.MyObjectEventDispatcher.Subscribe<EnterSubmergedInWaterEvent>(e => water.Add("submerged"));
			logic.MyObjectEventDispatcher.Subscribe<ExitSubmergedInWaterEvent>(e => water.Add("surfaced"));
			Object.Destroy(WorldInfo.instance.gameObject);
			Frames(1);
			TestPlayer.StartLevel(logic, false);
			Lake(new Vector3(80f, -5f, 0f));
			logic.MyPlayerAsk.ForcePosition(new Vector3(80f, 2f, 0f), 90f);
			Seconds(0.5f);
			Assert.Equal(new[] { "submerged" }, water);
			Seconds(1.5f);
			Assert.Equal(new[] { "submerged" }, water);
			JumpPeak(logic, 10);
			Assert.Equal(new[] { "submerged", "surfaced", "submerged" }, water);
		}

		[Fact]
		public void PLC_16_SensingTellsStuckPushingAWallAndInAir()
		{
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, false);
			PlayerStuckMonitor stuck = logic.GetComponent<PlayerStuckMonitor>();
			List<string> events = new List<string>();
			logic.MyObjectEventDispatcher.Subscribe<EnterAirEvent>(e => events.Add("enter"));
			logic.MyObjectEventDispatcher.Subscribe<ExitAirEvent>(e => events.Add("exit"));
			Frames(10);
			Assert.True(stuck.IsStuck());
			BoxCollider wall = Add<BoxCollider>("Wall");
			wall.size = new Vector3(1f, 4f, 10f);
			wall.transform.position = new Vector3(2f, 2f, 0f);
			TestPlayer.Pad.SetAxisValue(0, 1f);
			Frames(3);
			Assert.False(stuck.IsStuck());
			Assert.False(logic.Wall.IsPushingAgainstWall());
			Seconds(1f);
			Assert.True(logic.Wall.IsPushingAgainstWall());
			Assert.False(logic.Wall.IsPushingAgainstRollableWall());
			wall.tag = Tags.TagDontStopGroundPound;
			Frames(3);
			Assert.True(logic.Wall.IsPushingAgainstRollableWall());
			TestPlayer.Pad.SetAxisValue(0, 0f);
			Frames(10);
			Assert.False(logic.Wall.IsPushingAgainstWall());

			Assert.False(logic.AerialTracker.IsInAir);
			JumpPeak(logic, 1);
			Assert.Equal(new[] { "enter", "exit" }, events);
			Assert.False(logic.AerialTracker.IsInAir);
		}

		[Fact]
		public void PLC_12_GravityPullsThePlayerDownAndWaterFloatsItToTheSurfaceToSwimAlong()
		{
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, false);
			Lake(new Vector3(80f, -5f, 0f));
			logic.MyPlayerAsk.ForcePosition(new Vector3(0f, 20f, 0f), 90f);
			Frames(2);
			float velocityY = logic.VelocityCache.GetVelocityY();
			float fixedTime = Time.fixedTime;
			Frames(20);
			Assert.Equal(-85f, (logic.VelocityCache.GetVelocityY() - velocityY) / (Time.fixedTime - fixedTime), 0);
			logic.GravitySets.Push(logic.GravitySets.Gravity2DFlapFloat);
			logic.GravitySets.Gravity2DFlapFloat.LimitYDownwards = -5f;
			Frames(2);
			Assert.Equal(-5f, logic.VelocityCache.GetVelocityY(), 2);
			logic.GravitySets.Pop(logic.GravitySets.Gravity2DFlapFloat);

			logic.MyPlayerAsk.ForcePosition(new Vector3(80f, 2f, 0f), 90f);
			float deepest = 0f;
			for (int i = 0; i < 90; i++)
			{
				Frames(1);
				deepest = Mathf.Min(deepest, logic.transform.position.y);
			}
			Assert.Same(logic.States.State3DSwimSurfaceIdle, logic.StateLogic.GetState());
			Assert.True(deepest < -3f);
			Assert.True(logic.VelocityCache.GetVelocityY() > 0f);
			TestPlayer.Pad.SetAxisValue(0, 1f);
			Seconds(1f);
			Assert.Same(logic.States.State3DSwimSurfaceMotion, logic.StateLogic.GetState());
			Assert.True(logic.transform.position.x > 84f);
			Assert.InRange(logic.transform.position.y, -3f, 0.5f);
		}

		static void Lake(Vector3 position)
		{
			GameObject lake = new GameObject("Lake");
			lake.layer = Layers.LayerWater.ID;
			lake.transform.position = position;
			BoxCollider volume = lake.AddComponent<BoxCollider>();
			volume.size = new Vector3(20f, 10f, 20f);
			volume.isTrigger = true;
		}

		[Fact]
		public void PLC_18_ASlipperySurfaceKeepsThePlayerSlidingSetsItsFootstepsAndTakesAnOverride()
		{
			PlayerLogic logic = TestPlayer.Build(new Vector3(-10f, 0f, 0f));
			BoxCollider land = Add<BoxCollider>("Land");
			land.size = new Vector3(40f, 1f, 40f);
			land.center = new Vector3(-20f, -0.5f, 0f);
			BoxCollider rink = Add<BoxCollider>("Rink");
			rink.size = new Vector3(40f, 1f, 40f);
			rink.center = new Vector3(20f, -0.5f, 0f);
			ObjectSurfaceSettings ice = ScriptableObject.CreateInstance<ObjectSurfaceSettings>();
			ice.Movement = ScriptableObject.CreateInstance<ObjectSurfaceMovementSettings>();
			ice.Movement.SurfaceType = SurfaceType.Slippery;
			ice.Movement.DecelerationScalar = 0.1f;
			ice.Effects = ScriptableObject.CreateInstance<ObjectSurfaceEffectsSettings>();
			ice.Effects.AudioSwitchValue = new SerialisedWwiseID { Name = "Ice" };
			rink.gameObject.AddComponent<ObjectSurface>().Settings = ice;
			TestPlayer.StartLevel(logic, false);
			TestPlayer.StartMotion(logic, 8f, 10f);
			ObjectSurfaceTracker tracker = logic.ObjectSurfaceTracker;
			List<ObjectSurfaceMovementSettings> changes = new List<ObjectSurfaceMovementSettings>();
			logic.MyObjectEventDispatcher.Subscribe<ObjectSurfaceChangedEvent>(e => changes.Add(e.SurfaceMovementSettings));
			Assert.Same(logic.Ground.DefaultObjectSurfaceSettings.Movement, tracker.SurfaceMovementSettings);
			Assert.Equal(AkSoundEngine.GetIDFromString("Ground"), AkSoundEngine.GetSwitch(AK.SWITCHES.PLYR_FS_2D_TYPE.GROUP, logic.gameObject));

			TestPlayer.Pad.SetAxisValue(0, 1f);
			Seconds(2.5f);
			Assert.Same(ice.Movement, tracker.SurfaceMovementSettings);
			Assert.Equal(new[] { ice.Movement }, changes);
			Assert.Equal(AkSoundEngine.GetIDFromString("Ice"), AkSoundEngine.GetSwitch(AK.SWITCHES.PLYR_FS_2D_TYPE.GROUP, logic.gameObject));
			TestPlayer.Pad.SetAxisValue(0, 0f);
			Seconds(0.3f);
			Assert.True(logic.VelocityCache.GetVelocityX() > 7f);

			ObjectSurfaceMovementSettingsOverride grip = ScriptableObject.CreateInstance<ObjectSurfaceMovementSettingsOverride>();
			grip.ObjectSurfaceSettings = ice;
			grip.Override = ScriptableObject.CreateInstance<ObjectSurfaceMovementSettings>();
			tracker.AddMovementSettingsOverride(grip);
			Assert.Same(grip.Override, tracker.SurfaceMovementSettings);
			Seconds(0.3f);
			Assert.True(logic.VelocityCache.GetVelocityX() < 5.5f);
			tracker.RemoveMovementSettingsOverride(grip);
			Assert.Same(ice.Movement, tracker.SurfaceMovementSettings);
			Assert.Equal(new[] { ice.Movement, grip.Override, ice.Movement }, changes);
		}
	}
}
