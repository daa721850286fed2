using System.Collections.Generic;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using ParadoxNotion;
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
			BoxCollider floor = Add<BoxCollider>("Floor");
			floor.size = new Vector3(100f, 1f, 100f);
			floor.center = new Vector3(0f, -0.5f, 0f);
			PlayerAttackable attackable = logic.GetComponent<PlayerAttackable>();
			int attacked = 0;
			logic.MyObjectEventDispatcher.Subscribe<PlayerAttackedEvent>(e => attacked++);
			int fullHealth = logic.MyHealth.CurrentHealth;

			P2dTests.Spikes(Vector3.zero, new Vector3(4f, 4f, 4f));
			Frames(1);
			Assert.Equal(fullHealth - 1, logic.MyHealth.CurrentHealth);
			Assert.True(attackable.RecoveryWindowIsActive);
			Seconds(attackable.RecoveryWindowModeDefaultDuration - 0.25f);
			P2dTests.Spikes(Vector3.zero, new Vector3(4f, 4f, 4f));
			Frames(1);
			Assert.Equal(fullHealth - 1, logic.MyHealth.CurrentHealth);
			Assert.Equal(1, attacked);
			Seconds(0.4f);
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
			// A level the player has started in, standing on a wide floor.
		static PlayerLogic Level(bool scene2D)
		{
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);
			BoxCollider floor = Add<BoxCollider>("Floor");
			floor.size = new Vector3(100f, 1f, 100f);
			floor.center = new Vector3(0f, -0.5f, 0f);
			TestPlayer.StartLevel(logic, scene2D);
			SystemManager.Storage = new SteamStorageImpl();
			SystemManager.Stats = new SteamStatsImpl();
			SavegameManager.instance.NewGame(0);
			Frames(2);
			return logic;
		}

		// A graph as a cutscene object holds it: an FSMOwner running the tasks in its first state, then "Done".
		static FSMOwner Run(params ActionTask[] actions)
		{
			GameObject holder = new GameObject("Graph");
			holder.AddComponent<Blackboard>();
			FSMOwner owner = holder.AddComponent<FSMOwner>();
			owner.behaviour = ScriptableObject.CreateInstance<FSM>();
			ActionState run = owner.behaviour.AddActionState("Run");
			foreach (ActionTask action in actions)
				run.AddAction(action);
			ActionState done = owner.behaviour.AddActionState("Done");
			done.repeatStateActions = true;
			run.AddTransition(done);
			Frames(2);
			return owner;
		}

		// A graph that goes to "Yes" while its condition holds and back to "No" while it does not.
		static FSMOwner Watch(GameObject agent, System.Func<ConditionTask> condition)
		{
			if (agent.GetComponent<Blackboard>() == null)
				agent.AddComponent<Blackboard>();
			FSMOwner owner = agent.AddComponent<FSMOwner>();
			owner.behaviour = ScriptableObject.CreateInstance<FSM>();
			ActionState no = owner.behaviour.AddActionState("No");
			ActionState yes = owner.behaviour.AddActionState("Yes");
			no.AddTransition(yes, condition());
			ConditionTask not = condition();
			not.invert = true;
			yes.AddTransition(no, not);
			return owner;
		}

		[Fact]
		public void PLC_39_InputRemapTasksRerouteAButtonAndInvertTheStick()
		{
			PlayerLogic logic = Level(false);
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			InputButton pushPull = logic.InputStore.PushPull;

			Run(new SetPlayerInputActionOverride { OriginalAction = new BBParameter<RewiredActionID>(RewiredConsts.Action.PushPull), OverrideAction = new BBParameter<RewiredActionID>(RewiredConsts.Action.LevelEnter) });
			Run(new SetPlayerInputActionOverride { OriginalAction = new BBParameter<RewiredActionID>(RewiredConsts.Action.PushPull), OverrideAction = new BBParameter<RewiredActionID>(RewiredConsts.Action.Crouch) });
			pad.SetButtonState(RewiredConsts.Action.PushPull, true);
			pad.SetButtonState(RewiredConsts.Action.Crouch, true);
			Frames(1);
			Assert.False(pushPull.isHeld);
			pad.SetButtonState(RewiredConsts.Action.LevelEnter, true);
			Frames(1);
			Assert.True(pushPull.isHeld);
			pad.SetButtonState(RewiredConsts.Action.Crouch, false);
			Run(new ClearPlayerInputActionOverride { OriginalAction = new BBParameter<RewiredActionID>(RewiredConsts.Action.PushPull) });
			pad.SetButtonState(RewiredConsts.Action.PushPull, false);
			Frames(1);
			Assert.False(pushPull.isHeld);
			pad.SetButtonState(RewiredConsts.Action.LevelEnter, false);

			Run(new SetInvertPlayerXZStick { SetHorizontal = new BBParameter<bool>(true), InvertHorizontal = new BBParameter<bool>(true), SetVertical = new BBParameter<bool>(false), InvertVertical = new BBParameter<bool>(true) });
			pad.SetAxisValue(0, 0.8f);
			pad.SetAxisValue(1, 0.4f);
			Seconds(0.3f);
			Assert.Equal(new Vector3(-0.8f, 0.4f, 0f), logic.InputStore.MoveStick.InputRewiredAxis2D);
			Assert.True(logic.transform.position.x < -0.1f);
		}

		[Fact]
		public void PLC_36_PlayerConditionsAnswerFromThePlayersState()
		{
			PlayerLogic logic = Level(true);
			BoxCollider ledge = Add<BoxCollider>("Ledge");
			ledge.transform.position = new Vector3(20f, 0.5f, 0f);
			ledge.size = new Vector3(4f, 1f, 4f);
			GameObject volume = new GameObject("Volume");
			volume.transform.position = new Vector3(20f, 2f, 0f);
			volume.AddComponent<BoxCollider>().isTrigger = true;
			volume.GetComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
			volume.AddComponent<ChildTriggerVolume>();
			FSMOwner alive = Watch(new GameObject("AliveWatch"), () => new IsPlayerAlive());
			FSMOwner locked = Watch(new GameObject("LockWatch"), () => new IsPlayerDisableMovementActive());
			FSMOwner onLedge = Watch(new GameObject("LedgeWatch"), () => new CheckPlayerGroundedOn { Ground = new BBParameter<GameObject>(ledge.gameObject) });
			FSMOwner inside = Watch(new GameObject("VolumeWatch"), () => new CheckPlayerTriggerVolume { TriggerVolume = new BBParameter<Collider>(volume.GetComponent<BoxCollider>()) });
			FSMOwner bees = Watch(logic.gameObject, () => new CheckBeeGuardCount { comparison = CompareMethod.GreaterThan, value = new BBParameter<int>(0) });
			Frames(3);
			Assert.Equal("Yes", alive.currentRootStateName);
			Assert.Equal("No", locked.currentRootStateName);
			Assert.Equal("No", onLedge.currentRootStateName);
			Assert.Equal("No", inside.currentRootStateName);
			Assert.Equal("No", bees.currentRootStateName);

			logic.MyPlayerAsk.ForcePosition(new Vector3(20f, 1f, 0f));
			logic.RegisterDisableMovementAndActionsRequest();
			logic.MyPlayerBeeGuardArmour.SetInfinite(true);
			Frames(5);
			Assert.Equal("Yes", locked.currentRootStateName);
			Assert.Equal("Yes", onLedge.currentRootStateName);
			Assert.Equal("Yes", inside.currentRootStateName);
			Assert.Equal("Yes", bees.currentRootStateName);

			logic.UnregisterDisableMovementAndActionsRequest();
			logic.MyPlayerAsk.ForcePosition(new Vector3(0f, 0f, 0f));
			logic.MyPlayerBeeGuardArmour.ClearArmour();
			logic.MyPlayerAsk.KillYourself();
			Frames(3);
			Assert.Equal("No", alive.currentRootStateName);
			Assert.Equal("No", locked.currentRootStateName);
			Assert.Equal("No", onLedge.currentRootStateName);
			Assert.Equal("No", inside.currentRootStateName);
			Assert.Equal("No", bees.currentRootStateName);
		}

		[Fact]
		public void PLC_37_CommandTasksWalkLookLockProtectKillAndWait()
		{
			PlayerLogic logic = Level(false);
			TestPlayer.StartMotion(logic, 8f, 30f);
			FSMOwner walk = Run(new AskPlayerGoToTarget { UsePositionInstead = true, Position = new BBParameter<Vector3>(new Vector3(3f, 0f, 0f)) });
			Seconds(2f);
			Assert.Equal("Done", walk.currentRootStateName);
			Assert.Equal(3f, logic.transform.position.x, 1);
			Assert.Equal(0f, logic.transform.position.z, 1);
			FSMOwner look = Run(new AskPlayerLookAtTarget { UsePositionInstead = true, Position = new BBParameter<Vector3>(new Vector3(3f, 0f, -5f)) });
			Seconds(2f);
			Assert.Equal("Done", look.currentRootStateName);
			Assert.True(Vector3.Dot(logic.Rotate.GetForwardVectorDirect().normalized, Vector3.back) > 0.99f);

			Run(new PlayerControlMovement { MoveEnabled = new BBParameter<bool>(false) }, new SetPlayerInvulnerable { IsInvulnerable = new BBParameter<bool>(true) });
			Assert.False(logic.IsMovementEnabled());
			Assert.True(logic.MyPlayerAttackable.IsInvulnerable);
			Run(new PlayerControlMovement { MoveEnabled = new BBParameter<bool>(true) }, new SetPlayerInvulnerable { IsInvulnerable = new BBParameter<bool>(false) });
			Assert.True(logic.IsMovementEnabled());
			Assert.False(logic.MyPlayerAttackable.IsInvulnerable);
			Run(new SetPlayerIntoPlayAnimState());
			Assert.Same(logic.States.StatePlayAnim, logic.StateLogic.GetState());
			Run(new SetPlayerIntoIdleState());
			Assert.Same(logic.States.State3DIdle, logic.StateLogic.GetState());

			GameObject volume = new GameObject("Volume");
			volume.transform.position = new Vector3(-6f, 1f, 0f);
			volume.AddComponent<BoxCollider>().isTrigger = true;
			volume.AddComponent<ChildTriggerVolume>();
			Frames(1);
			FSMOwner reach = Run(new PlayerTriggerVolume { TriggerVolume = new BBParameter<Collider>(volume.GetComponent<BoxCollider>()) });
			Assert.Equal("Run", reach.currentRootStateName);
			logic.MyPlayerAsk.ForcePosition(new Vector3(-6f, 0f, 0f));
			Frames(3);
			Assert.Equal("Done", reach.currentRootStateName);

			AttackDataManager.instance.DefaultAttackData.Damage = 1;
			GameObject[] crates = { Crate("Crate 1"), Crate("Crate 2") };
			Attack jumpOn = logic.transform.Find("JumpOnAttack").GetComponent<Attack>();
			FSMOwner smash = Run(new PlayerDestroyObjects { ObjectsToDestroy = new BBParameter<List<GameObject>>(new List<GameObject>(crates)), FinishEarly = new BBParameter<bool>(false), FinishNum = new BBParameter<int>(0) });
			AttackableCollider first = crates[0].GetComponent<AttackableCollider>();
			jumpOn.PerformAttack(first);
			Frames(2);
			Assert.Equal("Run", smash.currentRootStateName);
			AttackableCollider second = crates[1].GetComponent<AttackableCollider>();
			jumpOn.PerformAttack(second);
			Frames(2);
			Assert.Equal("Done", smash.currentRootStateName);

			Run(new KillPlayer());
			Assert.True(logic.MyPlayerAsk.IsDead());
		}

		static GameObject Crate(string name)
		{
			GameObject crate = new GameObject(name);
			crate.layer = Layers.LayerAttackable.ID;
			crate.AddComponent<BoxCollider>();
			crate.AddComponent<Destroy>();
			crate.AddComponent<DestroySelfAttackable>();
			crate.AddComponent<AttackableCollider>();
			return crate;
		}

		[Fact]
		public void PLC_40_ControlTasksSuspendWaitForLandingAndToggleSonarAndRevealer()
		{
			PlayerLogic logic = Level(false);
			Run(new SetPlayerSuspended { Enabled = new BBParameter<bool>(true) });
			Assert.True(logic.MyRigidbody.isKinematic);
			Assert.False(logic.IsMovementEnabled());
			Run(new SetPlayerSuspended { Enabled = new BBParameter<bool>(false) });
			Assert.False(logic.MyRigidbody.isKinematic);
			Assert.True(logic.IsMovementEnabled());

			FSMOwner grounded = Run(new WaitForPlayerToPrepareForWalkIn());
			Assert.Equal("Done", grounded.currentRootStateName);
			logic.MyPlayerAsk.ForcePosition(new Vector3(0f, 20f, 0f));
			Frames(1);
			FSMOwner falling = Run(new WaitForPlayerToPrepareForWalkIn());
			Assert.Equal("Run", falling.currentRootStateName);
			Assert.True(logic.StateLogic.GetNewOrCurrentState().Name.Contains("Fall"));
			Seconds(0.6f);
			Assert.Equal("Done", falling.currentRootStateName);

			Add<SecretHintTracker>("SecretHintTracker");
			SecretHint hint = Add<SecretHint>("Hidden ledge hint");
			Frames(1);
			Assert.False(hint.gameObject.activeSelf);
			Run(new ToggleSecretSonarEnabled { Enable = new BBParameter<bool>(true) });
			Assert.True(hint.gameObject.activeSelf);
			Run(new ToggleSecretSonarEnabled { Enable = new BBParameter<bool>(false) });
			Assert.False(hint.gameObject.activeSelf);

			Collider blast = logic.MySecretSonar.Revealer.TonicActiveTrigger;
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			pad.SetButtonState(RewiredConsts.Action.TonicAction, true);
			Frames(2);
			pad.SetButtonState(RewiredConsts.Action.TonicAction, false);
			Assert.False(blast.gameObject.activeSelf);
			Run(new ToggleSecretRevealerEnabled { Enable = new BBParameter<bool>(true) });
			pad.SetButtonState(RewiredConsts.Action.TonicAction, true);
			Frames(2);
			Assert.True(blast.gameObject.activeSelf);
			Assert.Null(blast.transform.parent);
		}

		[Fact]
		public void PLC_38_LoadoutTasksAddAndRemoveAbilitySkinScaleSpeedAndBeeGuards()
		{
			PlayerLogic logic = Level(false);
			TestPlayer.StartMotion(logic, 8f, 100f);
			ModelHookLookup.ModelHook yookaHead = logic.MyModelHookLookup.Hooks[0];
			Transform layleeHead = logic.MyPlayerLayleeHandler.DetachedLaylee.Animator.GetComponent<ModelHookLookup>().Hooks[0].Transform;

			PlayerAbilityID upgradeID = ScriptableObject.CreateInstance<PlayerAbilityID>();
			PlayerAbilityAttack upgrade = ScriptableObject.CreateInstance<PlayerAbilityAttack>();
			upgrade.AttackHolder = new GameObject("GroundPoundUpgrade");
			upgrade.AttackHolder.layer = Layers.LayerAttack.ID;
			upgrade.AttackHolder.AddComponent<SphereCollider>().isTrigger = true;
			upgrade.AttackHolder.AddComponent<Attack>().AttackType = AttackTypes.GroundPoundUpgrade;
			Run(new AddPlayerAbility { PlayerAbilityID = new BBParameter<PlayerAbilityID>(upgradeID), PlayerAbility = new BBParameter<PlayerAbility>(upgrade) });
			Assert.True(logic.MyPlayerAbilities.HasAbility(upgradeID));
			Run(new RemovePlayerAbility { PlayerAbilityID = new BBParameter<PlayerAbilityID>(upgradeID) });
			Assert.False(logic.MyPlayerAbilities.HasAbility(upgradeID));

			CharacterSkinData pirate = ScriptableObject.CreateInstance<CharacterSkinData>();
			pirate.AdditionalGameObjects = new[] { new CharacterSkinData.AdditionalGameObject { ModelHookID = yookaHead.HookID, Prefab = new GameObject("Hat") } };
			CharacterSkinData plain = ScriptableObject.CreateInstance<CharacterSkinData>();
			List<string> skins = new List<string>();
			EventDispatcher<CharacterSkinPreAppliedEvent>.Subscribe(e => skins.Add("on " + e.CharacterSkins.name));
			EventDispatcher<CharacterSkinPostRemovedEvent>.Subscribe(e => skins.Add("off " + e.CharacterSkins.name));
			Run(new ApplyPlayerSkin { CharacterSkin = new BBParameter<CharacterSkinData>(pirate) });
			Run(new ApplyPlayerSkin { CharacterSkin = new BBParameter<CharacterSkinData>(plain) });
			Run(new RemovePlayerSkin { CharacterSkin = new BBParameter<CharacterSkinData>(plain) });
			Assert.Equal(1, yookaHead.Transform.childCount);
			Assert.Equal("Hat(Clone)", layleeHead.GetChild(0).name);
			GameObject yookaHat = yookaHead.Transform.GetChild(0).gameObject;
			GameObject layleeHat = layleeHead.GetChild(0).gameObject;
			Run(new RemovePlayerSkin { CharacterSkin = new BBParameter<CharacterSkinData>(pirate) });
			Assert.True(yookaHat == null);
			Assert.True(layleeHat == null);
			Assert.Equal(new[] { "on Model", "on LayleeModel", "off Model", "off LayleeModel" }, skins);

			ModelTransformScale bigHead = ScriptableObject.CreateInstance<ModelTransformScale>();
			JsonUtility.FromJsonOverwrite("{\"mUniformScale\":2.0}", bigHead);
			List<string> scaled = new List<string>();
			EventDispatcher<ModelTransformScaleAddedEvent>.Subscribe(e => scaled.Add("+" + e.ModelTransformScaleOverrrider.name));
			EventDispatcher<ModelTransformScaleRemovedEvent>.Subscribe(e => scaled.Add("-" + e.ModelTransformScaleOverrrider.name));
			Run(new AddPlayerModelScaleModifier { ModelHookID = new BBParameter<ModelHookID>(yookaHead.HookID), ModelTransformScale = new BBParameter<ModelTransformScale>(bigHead) });
			Frames(1);
			Assert.Equal(new Vector3(2f, 2f, 2f), yookaHead.Transform.localScale);
			Assert.Equal(new[] { "+Model", "+LayleeModel" }, scaled);
			Run(new RemovePlayerModelScaleModifier { ModelHookID = new BBParameter<ModelHookID>(yookaHead.HookID), ModelTransformScale = new BBParameter<ModelTransformScale>(bigHead) });
			Frames(1);
			Assert.Equal(Vector3.one, yookaHead.Transform.localScale);
			Assert.Equal(new[] { "+Model", "+LayleeModel", "-Model", "-LayleeModel" }, scaled);

			SystemManager.instance.GetInput(PlayerType.MainPlayer).SetAxisValue(0, 1f);
			Seconds(1f);
			Assert.InRange(logic.MyRigidbody.velocity.magnitude, 7.5f, 8.5f);
			Run(new OperatePlayerMaxSpeed { SpeedSet = new BBParameter<SpeedSet>(logic.SpeedSets.Speed3DDefault), OperateType = OperatePlayerMaxSpeed.OperateTypeEnum.Add, SpeedModifier = new BBParameter<float>(4f) });
			Seconds(1f);
			Assert.InRange(logic.MyRigidbody.velocity.magnitude, 11.5f, 12.5f);
			Run(new OperatePlayerMaxSpeed { SpeedSet = new BBParameter<SpeedSet>(logic.SpeedSets.Speed3DDefault), OperateType = OperatePlayerMaxSpeed.OperateTypeEnum.Subtract, SpeedModifier = new BBParameter<float>(4f) });
			Seconds(1f);
			Assert.InRange(logic.MyRigidbody.velocity.magnitude, 7.5f, 8.5f);

			Run(new RemoveBeeGuard());
			Assert.False(logic.MyPlayerBeeGuardArmour.IsProtecting);
			Run(new SetPlayerMaxBeeGuards { Infinite = true });
			Assert.True(logic.MyPlayerBeeGuardArmour.IsProtecting);
			Run(new RemovePlayerBeeGuards());
			Assert.False(logic.MyPlayerBeeGuardArmour.IsProtecting);
		}

		// A rumble asset as loaded: one default config whose strong and weak motors follow the given curves.
		static RumbleData RumbleAsset(AnimationCurve coarse, AnimationCurve fine)
		{
			RumbleData data = ScriptableObject.CreateInstance<RumbleData>();
			data.Configs = new[] { new RumbleData.ConfigData { Method = RumbleData.RumbleMethod.AnimationCurve, CourseAnimationCurve = coarse, FineAnimationCurve = fine } };
			return Object.Instantiate(data);
		}

		[Fact]
		public void PLC_22_RumblesReachThePadsMotorsUntilTheyEndOrTheLevelResets()
		{
			RumbleManager rumbles = Add<RumbleManager>("RumbleManager");
			Rewired.Joystick pad = Rewired.ReInput.ConnectJoystick("Pad");
			Rewired.ReInput.players.GetPlayer(0).controllers.AddController(pad, false);
			RumbleData thud = RumbleAsset(AnimationCurve.Linear(0f, 1f, 0.5f, 0f), AnimationCurve.Linear(0f, 0.5f, 0.5f, 0f));
			RumbleData engine = RumbleAsset(AnimationCurve.Constant(0f, 0.1f, 0.3f), AnimationCurve.Constant(0f, 0.1f, 0.2f));
			GameObject model = new GameObject("Model");
			model.SetActive(false);
			Animator animator = model.AddComponent<Animator>();
			AnimationRumble animationRumble = model.AddComponent<AnimationRumble>();
			animationRumble.Effects.Add(new AnimationRumble.RumbleEffect { Identifier = "Land", Data = thud });
			animationRumble.Effects.Add(new AnimationRumble.RumbleEffect { Identifier = "Engine", Data = engine });
			AnimationClip landing = new AnimationClip();
			landing.AddEvent(new AnimationEvent { functionName = "Rumble", stringParameter = "Land", time = 0.05f });
			landing.AddEvent(new AnimationEvent { functionName = "StartRumble", stringParameter = "Engine", time = 0.1f });
			RuntimeAnimatorController controller = new RuntimeAnimatorController();
			controller.AddState("Land", landing);
			animator.runtimeAnimatorController = controller;
			model.SetActive(true);
			Frames(1);
			Assert.False(rumbles.enabled);

			Seconds(0.15f);
			Assert.InRange(pad.GetVibration(0), 0.75f, 0.95f);
			Assert.InRange(pad.GetVibration(1), 0.35f, 0.5f);
			Seconds(0.6f);
			Assert.Equal(0.3f, pad.GetVibration(0), 3);
			Assert.Equal(0.2f, pad.GetVibration(1), 3);

			RumbleStatusEffectData shake = ScriptableObject.CreateInstance<RumbleStatusEffectData>();
			shake.RumbleData = thud;
			shake.StatusEffectType = StatusEffectType.Knockback;
			Add<StatusEffects>("Crate").ApplyStatusEffect(shake);
			Frames(2);
			Assert.True(pad.GetVibration(0) > 0.9f);

			EventDispatcher<LevelResetEvent>.Dispatch();
			Frames(2);
			Assert.Equal(0f, pad.GetVibration(0));
			Assert.Equal(0f, pad.GetVibration(1));
			Assert.False(rumbles.enabled);

			RumbleData mixed = ScriptableObject.CreateInstance<RumbleData>();
			mixed.Configs = new[] {
				new RumbleData.ConfigData { Method = RumbleData.RumbleMethod.Tween, TweenParams = new TweenParams { Duration = 0.2f } },
				new RumbleData.ConfigData { Method = RumbleData.RumbleMethod.AnimationCurve, CourseAnimationCurve = AnimationCurve.Linear(0f, 1f, 0.5f, 0f), FineAnimationCurve = AnimationCurve.Linear(0f, 0.5f, 0.5f, 0f) } };
			Assert.Equal(0.5f, Object.Instantiate(mixed).Configs[1].Duration);
		}

		[Fact]
		public void PLC_33_CrushedBetweenSolidsKillsThePlayerUnlessInvulnerableOrDisabled()
		{
			PlayerLogic logic = Level(true);
			GameObject crusher = new GameObject("Crusher");
			crusher.layer = Layers.LayerDynamicGround.ID;
			crusher.transform.position = new Vector3(0f, 8f, 0f);
			crusher.AddComponent<BoxCollider>().size = new Vector3(20f, 4f, 20f);
			Frames(2);
			System.Action crush = () =>
			{
				for (float y = 5f; y >= 3.2f; y -= 0.2f)
				{
					crusher.transform.position = new Vector3(0f, y, 0f);
					Frames(1);
				}
				Frames(3);
			};

			Run(new SetPlayerInvulnerable { IsInvulnerable = new BBParameter<bool>(true) });
			crush();
			Assert.False(logic.MyPlayerAsk.IsDead());
			crusher.transform.position = new Vector3(0f, 8f, 0f);
			Run(new SetPlayerInvulnerable { IsInvulnerable = new BBParameter<bool>(false) }, new SetPlayerSquishyDeathDisable { IsDisabled = new BBParameter<bool>(true) });
			crush();
			Assert.False(logic.MyPlayerAsk.IsDead());
			crusher.transform.position = new Vector3(0f, 8f, 0f);
			Run(new SetPlayerSquishyDeathDisable { IsDisabled = new BBParameter<bool>(false) });
			crush();
			Assert.True(logic.MyPlayerAsk.IsDead());
		}

		// The HUD's fade to black and the player's death animation, whose last frame tells the dead state it has ended.
		static void DeathScene(PlayerLogic logic)
		{
			Add<PlayerDeathManager>("PlayerDeathManager");
			logic.gameObject.AddComponent<ObjectReset>();
			logic.gameObject.AddComponent<PlayerReset>();
			UiTests.HudSilhouette();
			TestPlayer.AddDeathAnimation(logic);
			Frames(3);
		}

		// A post-death graph (as a boss taunt) that waits in its one state for the "Done" event.
		internal static FSMOwner PostDeathGraph(string name, string state)
		{
			GameObject holder = new GameObject(name);
			holder.SetActive(false);
			holder.AddComponent<Blackboard>();
			FSMOwner graph = holder.AddComponent<FSMOwner>();
			graph.enableAction = GraphOwner.EnableAction.DoNothing;
			graph.behaviour = ScriptableObject.CreateInstance<FSM>();
			graph.behaviour.AddActionState(state).AddAction(new NodeCanvas.Tasks.Actions.WaitForEvent { eventName = "Done" });
			holder.AddComponent<PostPlayerDeathProcessFSM>();
			holder.SetActive(true);
			return graph;
		}

		[Fact]
		public void PLC_34_DeathRunsThePostDeathGraphThenRespawnsBehindAFadeOrEndsTheChallenge()
		{
			PlayerLogic logic = Level(true);
			DeathScene(logic);
			FSMOwner tauntGraph = PostDeathGraph("BossTaunt", "Taunt");
			int respawned = 0;
			int challengeEnded = 0;
			EventDispatcher<PlayerResetToCheckpointEvent>.Subscribe(e => respawned++);
			EventDispatcher<LevelEndSequenceChallengeFinishedEvent>.Subscribe(e => challengeEnded++);
			logic.MyPlayerAsk.ForcePosition(new Vector3(-4f, 0f, 0f));
			Frames(2);

			logic.MyPlayerAsk.KillYourself();
			Seconds(0.5f);
			Assert.Equal("Taunt", tauntGraph.currentRootStateName);
			Assert.False(HudSilhouetteController.instance.IsFadeOut);
			tauntGraph.SendEvent("Done");
			Seconds(3f);
			Assert.Equal(1, respawned);
			Assert.False(logic.MyPlayerAsk.IsDead());
			Assert.Equal(0f, logic.transform.position.x, 1);
			Assert.True(HudSilhouetteController.instance.IsFadeIn);

			WorldInfo.instance.OnPlayerDeath = WorldInfo.OnPlayerDeathType.GameOver;
			logic.MyPlayerAsk.KillYourself();
			Seconds(3f);
			Assert.Equal(1, challengeEnded);
			Assert.Equal(1, respawned);
		}

		[Fact]
		public void PLC_35_ThePlayerRespawnsAtTheRememberedCheckpointReset()
		{
			PlayerLogic logic = Level(true);
			DeathScene(logic);
			Add<LevelCheckpointTracker>("LevelCheckpointTracker");
			LevelCheckpoint checkpoint = Add<LevelCheckpoint>("Checkpoint");
			checkpoint.SpawnPoint = new GameObject("CheckpointSpawn").AddComponent<SpawnPoint>();
			checkpoint.SpawnPoint.transform.position = new Vector3(6f, 0f, 0f);
			List<string> heard = new List<string>();
			EventDispatcher<PlayerSetCheckpointEvent>.Subscribe(e => heard.Add("set " + e.Checkpoint.name));
			EventDispatcher<PrePlayerResetEvent>.Subscribe(e => heard.Add("reset"));
			EventDispatcher<PostPlayerResetToCheckpointEvent>.Subscribe(e => heard.Add("at " + e.Checkpoint.name));
			Run(new SetPlayerRespawnPoint { LevelCheckpoint = new BBParameter<LevelCheckpoint>(checkpoint) });
			logic.MyPlayerAsk.ForcePosition(new Vector3(-4f, 0f, 0f));
			int fullHealth = logic.MyHealth.CurrentHealth;
			logic.MyHealth.SubtractHealth(1);
			Frames(2);

			logic.MyPlayerAsk.KillYourself();
			Seconds(3f);
			Assert.Equal(new[] { "set CheckpointSpawn", "reset", "at CheckpointSpawn" }, heard);
			Assert.Equal(6f, logic.transform.position.x, 1);
			Assert.False(logic.MyPlayerAsk.IsDead());
			Assert.Equal(fullHealth, logic.MyHealth.CurrentHealth);
		}

		// A trigger part of the player's body, as the prefab holds its hit and pickup volumes.
		static T BodyPart<T>(Transform holder, string name) where T : Component
		{
			GameObject part = new GameObject(name);
			part.layer = Layers.LayerDetectionTrigger.ID;
			part.transform.SetParent(holder, false);
			part.AddComponent<SphereCollider>().isTrigger = true;
			return part.AddComponent<T>();
		}

		[Fact]
		public void PLC_32_BaseHitColliderOnlyWhenGroundedAndPickupTriggersPerDimension()
		{
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);
			GameObject body = new GameObject("BodyColliders");
			body.SetActive(false);
			body.transform.SetParent(logic.transform, false);
			AttackableCollider head = BodyPart<AttackableCollider>(body.transform, "Head");
			AttackableCollider feet = BodyPart<AttackableCollider>(body.transform, "Base");
			PlayerAttackableColliders hitColliders = body.AddComponent<PlayerAttackableColliders>();
			hitColliders.ObjectEventDispatcher = logic.MyObjectEventDispatcher;
			hitColliders.AttackableColliders = new List<PlayerAttackableColliders.ColliderItem>
			{
				new PlayerAttackableColliders.ColliderItem { ColliderType = PlayerAttackableColliders.ColliderType.YookaHead, AttackableCollider = head },
				new PlayerAttackableColliders.ColliderItem { ColliderType = PlayerAttackableColliders.ColliderType.YookaBase, AttackableCollider = feet },
			};
			PickupCollectTrigger pickup2D = BodyPart<PickupCollectTrigger>(body.transform, "Pickup2D");
			PickupCollectTrigger pickup3D = BodyPart<PickupCollectTrigger>(body.transform, "Pickup3D");
			PlayerCollectionTriggers pickups = body.AddComponent<PlayerCollectionTriggers>();
			pickups.CollectionTriggers2D = new[] { new PlayerCollectionTriggers.CollectionTrigger { ColliderType = PlayerCollectionTriggers.ColliderType.YookaChest, Collider = pickup2D.GetComponent<Collider>() } };
			pickups.CollectionTriggers3D = new[] { new PlayerCollectionTriggers.CollectionTrigger { ColliderType = PlayerCollectionTriggers.ColliderType.YookaOverworld, Collider = pickup3D.GetComponent<Collider>() } };
			body.SetActive(true);
			BoxCollider floor = Add<BoxCollider>("Floor");
			floor.size = new Vector3(100f, 1f, 100f);
			floor.center = new Vector3(0f, -0.5f, 0f);
			Frames(1);
			Assert.False(feet.GetComponent<Collider>().enabled);

			TestPlayer.StartLevel(logic, false);
			Frames(3);
			Assert.True(head.GetComponent<Collider>().enabled);
			Assert.True(feet.GetComponent<Collider>().enabled);
			Assert.True(pickup3D.gameObject.activeSelf);
			Assert.False(pickup2D.gameObject.activeSelf);
			logic.MyPlayerAsk.ForcePosition(new Vector3(0f, 4f, 0f));
			Frames(3);
			Assert.False(feet.GetComponent<Collider>().enabled);
			Assert.True(head.GetComponent<Collider>().enabled);
			Seconds(1.5f);
			Assert.True(feet.GetComponent<Collider>().enabled);

			Object.Destroy(WorldInfo.instance.gameObject);
			Frames(1);
			TestPlayer.StartLevel(logic, true);
			Assert.True(pickup2D.gameObject.activeSelf);
			Assert.False(pickup3D.gameObject.activeSelf);
		}

		[Fact]
		public void PLC_21_StickMovesAlongTheCameraPastItsDeadZoneAndReadsSpins()
		{
			PlayerLogic logic = Level(false);
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			InputStickXZ stick = logic.InputStore.MoveStick;
			pad.SetAxisValue(1, 0.15f);
			Frames(2);
			Assert.Equal(Vector3.zero, stick.InputVectorXZCameraAdjusted);
			pad.SetAxisValue(1, 1f);
			Frames(2);
			Assert.True(Vector3.Dot(stick.InputVectorXZCameraAdjusted.normalized, CameraManager.Instance.transform.forward) > 0.99f);
			Seconds(0.5f);
			Assert.True(logic.transform.position.z > 0.5f);
			Assert.Equal(0f, logic.transform.position.x, 1);

			for (int i = 0; i < 40; i++)
			{
				pad.SetAxisValue(0, Mathf.Cos(i * 0.3f));
				pad.SetAxisValue(1, Mathf.Sin(i * 0.3f));
				Frames(1);
			}
			float anticlockwise = stick.StickHistory.GetRotateDirectionTrendSign();
			for (int i = 0; i < 40; i++)
			{
				pad.SetAxisValue(0, Mathf.Cos(-i * 0.3f));
				pad.SetAxisValue(1, Mathf.Sin(-i * 0.3f));
				Frames(1);
			}
			Assert.Equal(-1f, anticlockwise);
			Assert.Equal(1f, stick.StickHistory.GetRotateDirectionTrendSign());

			Object.Destroy(WorldInfo.instance.gameObject);
			Frames(1);
			TestPlayer.StartLevel(logic, true);
			pad.SetAxisValue(0, 0.3f);
			pad.SetAxisValue(1, 0.9f);
			Frames(2);
			Assert.Equal(0f, stick.InputVectorXZCameraAdjusted.x, 3);
			Assert.Equal(1f, stick.InputVectorXZCameraAdjusted.z, 3);
		}

		[Fact]
		public void PLC_23_AnimatorParametersFollowTheMotionAndFootstepsRaiseDust()
		{
			PlayerLogic logic = Level(false);
			TestPlayer.StartMotion(logic, 8f, 20f);
			Add<GameObjectPooler>("Pooler");
			GameObject dust = new GameObject("Dust");
			dust.SetActive(false);
			logic.ObjectSurfaceTracker.SurfaceEffectsSettings.FootstepParticlePrefab = dust;
			Animator animator = logic.MyPlayerXFModels.GetAnimatorCurrent();
			RuntimeAnimatorController controller = new RuntimeAnimatorController();
			foreach (PlayerAnimationHashItem flag in new[] { PlayerAnimationHash.ParameterIsAccelerating, PlayerAnimationHash.ParameterIsDecelerating, PlayerAnimationHash.ParameterIsGrounded, PlayerAnimationHash.ParameterSurfaceIsSlippery, PlayerAnimationHash.ParameterSurfaceIsSticky })
				controller.AddParameter(flag.Name, AnimatorControllerParameterType.Bool);
			foreach (PlayerAnimationHashItem value in new[] { PlayerAnimationHash.ParameterCurrentYSpeed, PlayerAnimationHash.ParameterCurrentXZSpeed, PlayerAnimationHash.ParameterTargetXZSpeed, PlayerAnimationHash.ParameterTargetCurrentXZSpeedDifference, PlayerAnimationHash.ParameterForceVolumeForceDirection, PlayerAnimationHash.ParameterSurfaceSlipperiness, PlayerAnimationHash.ParameterSlopeAngleBlend })
				controller.AddParameter(value.Name, AnimatorControllerParameterType.Float);
			AnimationClip run = new AnimationClip();
			run.AddEvent(new AnimationEvent { functionName = "AkEvent", stringParameter = "Play_Fs_Yooka", time = 0.3f });
			controller.AddState("Run", run, 0, "", 1f, true);
			animator.runtimeAnimatorController = controller;
			animator.gameObject.SetActive(false);
			animator.gameObject.AddComponent<PlayerAnimatorParameterUpdater>().PlayerLogic = logic;
			animator.gameObject.SetActive(true);
			Frames(2);
			Assert.Equal(0f, animator.GetFloat(PlayerAnimationHash.ParameterCurrentXZSpeed.Hash));

			SystemManager.instance.GetInput(PlayerType.MainPlayer).SetAxisValue(0, 1f);
			Frames(3);
			Assert.True(animator.GetBool(PlayerAnimationHash.ParameterIsAccelerating.Hash));
			Seconds(1f);
			Assert.Equal(8f, animator.GetFloat(PlayerAnimationHash.ParameterCurrentXZSpeed.Hash), 0);
			Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("Dust") && t.gameObject.activeSelf);
			SystemManager.instance.GetInput(PlayerType.MainPlayer).SetAxisValue(0, 0f);
			Frames(3);
			Assert.True(animator.GetBool(PlayerAnimationHash.ParameterIsDecelerating.Hash));

			logic.MyPlayerAsk.ForcePosition(new Vector3(0f, 4f, 0f));
			Frames(3);
			Assert.False(animator.GetBool(PlayerAnimationHash.ParameterIsGrounded.Hash));
			Assert.True(animator.GetFloat(PlayerAnimationHash.ParameterCurrentYSpeed.Hash) < 0f);
			Seconds(1.5f);
			Assert.True(animator.GetBool(PlayerAnimationHash.ParameterIsGrounded.Hash));
		}

		[Fact]
		public void PLC_25_LandingPlaysTheSquashOverlayUnlessSquashIsOff()
		{
			PlayerLogic logic = Level(false);
			Animator animator = logic.MyPlayerXFModels.YL.XFAnimator;
			RuntimeAnimatorController controller = new RuntimeAnimatorController();
			controller.AddState("Idle");
			int squashLayer = controller.AddLayer("YLSquash", 1f);
			controller.AddState("Empty", null, squashLayer);
			controller.AddState("YLSquashOverlay", null, squashLayer);
			animator.runtimeAnimatorController = controller;
			int squash = Animator.StringToHash("YLSquashOverlay");
			Seconds(1f);
			animator.Play("Empty", squashLayer);
			Frames(2);
			Assert.NotEqual(squash, animator.GetCurrentAnimatorStateInfo(squashLayer).shortNameHash);

			logic.MyPlayerAsk.ForcePosition(new Vector3(0f, 20f, 0f));
			Frames(30);
			Assert.NotEqual(squash, animator.GetCurrentAnimatorStateInfo(squashLayer).shortNameHash);
			Seconds(1f);
			Assert.Equal(squash, animator.GetCurrentAnimatorStateInfo(squashLayer).shortNameHash);
			animator.Play("Empty", squashLayer);

			logic.Squash.SetSquashMode(PlayerSquash.SquashMode.Off);
			logic.MyPlayerAsk.ForcePosition(new Vector3(0f, 4f, 0f));
			Seconds(2f);
			Assert.NotEqual(squash, animator.GetCurrentAnimatorStateInfo(squashLayer).shortNameHash);
		}

		[Fact]
		public void PLC_28_LandingRaisesItsEffectAndSpawnTasksDissolveThePlayerUnlessASkinIsOn()
		{
			PlayerLogic logic = Level(false);
			Add<GameObjectPooler>("Pooler");
			logic.MyPlayerAsk.ForcePosition(new Vector3(0f, 4f, 0f));
			Frames(3);
			Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("LandDust") && t.gameObject.activeInHierarchy);
			Seconds(0.6f);
			Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("LandDust") && t.gameObject.activeInHierarchy);

			List<string> heard = new List<string>();
			logic.MyObjectEventDispatcher.Subscribe<SpawnEffectStartSpawnEvent>(e => heard.Add("in " + e.Duration));
			logic.MyObjectEventDispatcher.Subscribe<SpawnEffectStartDespawnEvent>(e => heard.Add("out " + e.Duration));
			PlayerSpawnEffect.SpawnEffectParams dissolve = new PlayerSpawnEffect.SpawnEffectParams { SpawnEffectDuration = 1f };
			PlayerSpawnEffect spawn = logic.MyPlayerSpawnEffect;
			Run(new PlayerPlayDespawnEffect { Params = dissolve });
			Seconds(0.5f);
			Assert.True(spawn.IsBlending());
			Assert.InRange(spawn.GetBlendWeight(), 0.3f, 0.7f);
			Seconds(1f);
			Assert.Equal(1f, spawn.GetBlendWeight());
			Run(new PlayerPlaySpawnEffect { Params = dissolve });
			Seconds(0.5f);
			Assert.InRange(spawn.GetBlendWeight(), 0.3f, 0.7f);
			Seconds(1f);

			CharacterSkinData skin = ScriptableObject.CreateInstance<CharacterSkinData>();
			Run(new ApplyPlayerSkin { CharacterSkin = new BBParameter<CharacterSkinData>(skin) });
			Run(new PlayerPlayDespawnEffect { Params = dissolve });
			Assert.Equal(new[] { "out 1", "in 1" }, heard);
		}

		[Fact]
		public void PLC_29_AnotherModelMirrorsPlayerOnesSkinMaterials()
		{
			PlayerLogic logic = Level(false);
			MaterialLookupID bodyID = ScriptableObject.CreateInstance<MaterialLookupID>();
			Material green = new Material(Shader.Find("Standard"));
			Material gold = new Material(Shader.Find("Standard"));
			MaterialManager mirror = Statue("Statue", bodyID, green);
			MaterialSwapList golden = ScriptableObject.CreateInstance<MaterialSwapList>();
			golden.MaterialSwaps = new[] { new MaterialSwapList.MaterialSwap(bodyID, gold) };
			CharacterSkinData goldSkin = ScriptableObject.CreateInstance<CharacterSkinData>();
			goldSkin.MaterialSwapList = golden;
			Frames(1);

			Run(new ApplyPlayerSkin { CharacterSkin = new BBParameter<CharacterSkinData>(goldSkin) });
			Assert.Same(gold, mirror.sharedMaterials[0]);
			Run(new RemovePlayerSkin { CharacterSkin = new BBParameter<CharacterSkinData>(goldSkin) });
			Assert.Same(green, mirror.sharedMaterials[0]);
		}

		// A model outside the player that wears player one's skin: its body material is listed for material swaps.
		static MaterialManager Statue(string name, MaterialLookupID bodyID, Material paint)
		{
			GameObject statue = new GameObject(name);
			statue.SetActive(false);
			MeshRenderer body = statue.AddComponent<MeshRenderer>();
			body.sharedMaterials = new[] { paint };
			MaterialManager materials = statue.AddComponent<MaterialManager>();
			materials.sharedMaterials = new[] { paint };
			materials.rendererMaps = new[] { new MaterialManager.RendererMap { renderer = body, materials = new[] { 0 } } };
			MaterialLookup lookup = statue.AddComponent<MaterialLookup>();
			lookup.MaterialDatas = new[] { new MaterialLookup.MaterialData { ID = bodyID, MaterialReference = new RendererMaterialReference { MaterialManager = materials, MaterialIndex = 0 } } };
			statue.AddComponent<MaterialSwapper>();
			statue.AddComponent<CharacterSkins>();
			statue.AddComponent<PlayerSkinSyncer>();
			statue.SetActive(true);
			return materials;
		}

		[Fact]
		public void PLC_27_AHitPlayerFlashesUntilItsRecoveryWindowEnds()
		{
			PlayerLogic logic = Level(false);
			PlayerKnockbackData knockback = ScriptableObject.CreateInstance<PlayerKnockbackData>();
			knockback.StatusEffectType = StatusEffectType.Knockback;
			knockback.Duration = 0.1f;
			knockback.DoFlash = true;
			AttackDataManager.instance.DefaultAttackData.Damage = 1;
			AttackDataManager.instance.DefaultAttackData.AttackedStatusEffectsData.Add(knockback);
			Attack attack = AttackAt("Spikes", new Vector3(0f, 0f, -2f));
			GameObject body = logic.MyPlayerMaterial.Renderers[0].gameObject;
			Frames(1);

			AttackableCollider hit = logic.GetComponent<AttackableCollider>();
			attack.PerformAttack(hit);
			int bodyHidden = 0;
			for (int frame = 0; frame < 60; frame++)
			{
				Frames(1);
				bodyHidden += body.activeSelf ? 0 : 1;
			}
			Assert.InRange(bodyHidden, 20, 40);
			Seconds(logic.MyPlayerAttackable.RecoveryWindowModeDefaultDuration + 0.5f);
			Assert.True(body.activeSelf);
			bodyHidden = 0;
			for (int frame = 0; frame < 30; frame++)
			{
				Frames(1);
				bodyHidden += body.activeSelf ? 0 : 1;
			}
			Assert.Equal(0, bodyHidden);
		}

		[Fact]
		public void PLC_26_OnlyTheYookaLayleeModelIsShownAndItsFaceIsClearedWhenASceneIsLeft()
		{
			PlayerLogic logic = Level(false);
			PlayerXFModels models = logic.MyPlayerXFModels;
			Assert.Equal(PlayerXFModels.TransformationsID.YL, models.GetCurrentTransformationID());
			Assert.Same(models.YL.XFAnimator, models.GetAnimatorCurrent());
			Assert.True(models.YL.XFModel.activeSelf);
			Assert.False(models.YookaLaylee.XFModel.activeSelf);
			Assert.False(models.XFBush.XFModel.activeSelf);

			SkinnedMeshRenderer face = models.YL.XFModel.GetComponent<SkinnedMeshRendererLookup>().Renderers[0].Renderer;
			face.SetBlendShapeWeight(0, 80f);
			face.SetBlendShapeWeight(1, 30f);
			Frames(1);
			Assert.Equal(80f, face.GetBlendShapeWeight(0));
			EventDispatcher<SceneTransitionExitedHubWorld>.Dispatch();
			Assert.Equal(0f, face.GetBlendShapeWeight(0));
			Assert.Equal(0f, face.GetBlendShapeWeight(1));
		}

		[Fact]
		public void PLC_26_ATurnIn2DFollowsTheYawOfTheModelsRootMotion()
		{
			PlayerLogic logic = Level(true);
			Animator animator = logic.MyPlayerXFModels.YL.XFAnimator;
			animator.gameObject.AddComponent<OnAnimatorMoveNotifier>().Receiver = logic.MyPlayerOnAnimatorMoveReceiver;
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			pad.SetAxisValue(RewiredConsts.Action.PlayerMovementHorizontal, 1f);
			Frames(30);
			Assert.Equal(90f, logic.Rotate.GetCurrentYawDeg(), 2);
			animator.transform.localRotation = Quaternion.Euler(0f, 60f, 0f);

			pad.SetAxisValue(RewiredConsts.Action.PlayerMovementHorizontal, -1f);
			Frames(1);
			Assert.Equal(150f, logic.Rotate.GetCurrentYawDeg(), 2);
			Frames(1);
			Assert.Equal(270f, logic.Rotate.GetCurrentYawDeg(), 2);
			logic.Rotate.SetTargetAndCurrentYawFromDirection2D(-1f);
			Assert.Equal(270f, logic.Rotate.GetCurrentYawDeg(), 2);
			Assert.False(logic.Rotate.IsRotating());
		}

		[Fact]
		public void PLC_24_AHitThatKnocksLayleeOffPlaysTheOuchOverrideUntilTheHitFreezeEnds()
		{
			PlayerLogic logic = Level(true);
			logic.MyPlayerLayleeHandler.HitFreezeSeconds = 0.3f;
			AttackDataManager.instance.DefaultAttackData.Damage = 1;
			Animator animator = logic.MyPlayerXFModels.YL.XFAnimator;
			RuntimeAnimatorController controller = new RuntimeAnimatorController();
			controller.AddState("Idle");
			for (int layer = 1; layer <= (int)PlayerAnimationHash.AnimatorLayers.YLOverride; layer++)
				controller.AddLayer("Layer " + layer);
			controller.AddParameter(PlayerAnimationHash.ParameterAnimationSubStateOverride.Name, AnimatorControllerParameterType.Int);
			animator.runtimeAnimatorController = controller;
			Attack attack = AttackAt("Spikes", new Vector3(0f, 0f, -2f));
			int overrideLayer = (int)PlayerAnimationHash.AnimatorLayers.YLOverride;
			Frames(1);
			Assert.Equal(0f, animator.GetLayerWeight(overrideLayer));

			AttackableCollider hit = logic.GetComponent<AttackableCollider>();
			attack.PerformAttack(hit);
			Frames(1);
			Assert.Equal(PlayerAnimatorLayerOverride.AnimatorSubStates.OuchReaction, animator.GetInteger(PlayerAnimationHash.ParameterAnimationSubStateOverride.Hash));
			Assert.Equal(1f, animator.GetLayerWeight(overrideLayer));
			Seconds(logic.MyPlayerLayleeHandler.HitFreezeSeconds + 0.5f);
			Assert.Equal(PlayerAnimatorLayerOverride.AnimatorSubStates.None, animator.GetInteger(PlayerAnimationHash.ParameterAnimationSubStateOverride.Hash));
			Assert.Equal(0f, animator.GetLayerWeight(overrideLayer));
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
