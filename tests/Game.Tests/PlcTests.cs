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
	}
}
