using UnityEngine;

namespace Game.Tests
{
	// The player as its prefab holds it: the body, the components PlayerLogic gets in Awake, the model under it.
	public static class TestPlayer
	{
		public static PlayerLogic Build(Vector3 position)
		{
			new GameObject("PlayerManager").AddComponent<PlayerManager>();
			new GameObject("ComponentLodManager").AddComponent<ComponentLodManager>();
			GameObject player = new GameObject("Player");
			player.SetActive(false);
			player.transform.position = position;
			player.AddComponent<Rigidbody>();
			player.AddComponent<CapsuleCollider>();
			PlayerLogic logic = player.AddComponent<PlayerLogic>();
			GameObject modelsObject = new GameObject("Models");
			modelsObject.transform.SetParent(player.transform, false);
			PlayerXFModels models = modelsObject.AddComponent<PlayerXFModels>();
			foreach (PlayerXFModels.Item item in new[] { models.YookaLaylee, models.XFBush, models.XFPlough, models.XFShoal, models.XFCasino, models.XFSpaceship, models.XFYookaSolo, models.YL })
			{
				item.XFModel = new GameObject("XFModel");
				item.XFModel.transform.SetParent(models.transform, false);
				item.XFAnimator = item.XFModel.AddComponent<Animator>();
			}
			player.AddComponent<CapsuleController>();
			player.AddComponent<RigidbodyMover>();
			player.AddComponent<ObjectEventDispatcher>();
			player.AddComponent<PlayerAsk>();
			player.AddComponent<Health>();
			player.AddComponent<PlayerMaterial>();
			player.AddComponent<OnDisableNotifier>();
			player.AddComponent<ObjectSurfaceTracker>();
			player.AddComponent<PathFollowerAgent>();
			player.AddComponent<PlayerPathFollowerAgentLookAt>();
			player.AddComponent<QuillDropper>();
			player.AddComponent<ForceVolumeTracker>();
			player.AddComponent<PlayerLevelCheckpointInteractor>();
			player.AddComponent<ForceVolumeUserSettings>();
			player.AddComponent<StatusEffects>();
			PlayerAttackable attackable = player.AddComponent<PlayerAttackable>();
			attackable.Type = EAttackables.Player;
			player.AddComponent<AttackableCollider>();
			GameObject model = new GameObject("Model");
			model.transform.SetParent(player.transform, false);
			model.AddComponent<ModelHookLookup>();
			model.AddComponent<ModelTransformScaleOverrider>();
			model.AddComponent<CharacterSkins>();
			logic.enabled = false;
			attackable.PlayerLogic = logic;
			player.SetActive(true);
			new PlayerAnimationHash().MyStart();
			logic.LerpSets.MyStart();
			logic.LerpSetsOverrideController.MyStart(logic.LerpSets, logic.Motion);
			logic.Transition.MyStart(logic.MyPlayerXFModels);
			logic.VelocityCache.MyStart(logic, logic.MyRigidbody, logic.TickLog, logic.Ground);
			logic.Motion.MyStart(logic);
			logic.Rotate.MyStart(logic);
			logic.RotationFaceLastInput.MyStart(logic.InputStore, logic.Rotate, player.transform);
			logic.States.Common.MyStart(logic);
			logic.States.AddStart();
			logic.States.AddNext(player, "State3DIdle", logic.States.State3DIdle, PlayerAnimationHash.AnimatorState3DIdleDefault, StateFlagMask.Flags.CanBeInteractedWith | StateFlagMask.Flags.IsIdleState);
			logic.StateLogic.MyStart(logic.States.State3DIdle, logic.MyObjectEventDispatcher);
			return logic;
		}

		// The speed set the player starts with (its Speed3DDefault) and the lerp set that it moves by, started as PlayerLogic.Start does.
		public static void StartMotion(PlayerLogic logic, float maxSpeed, float acceleration)
		{
			logic.SpeedSets.Speed3DDefault = ScriptableObject.CreateInstance<SpeedSet>();
			logic.SpeedSets.Speed3DDefault.AddMaxSpeedModifier(maxSpeed);
			logic.MyPlayerNavMeshAgent = logic.gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
			logic.MyPlayerNavMeshAgent.enabled = false;
			logic.GravitySets.MyStart();
			logic.SpeedSets.MyStart(logic.ObjectSurfaceTracker, logic);
			MoveLerp moveLerp = ScriptableObject.CreateInstance<MoveLerp>();
			moveLerp.Acceleration = acceleration;
			PlayerLerpSet lerpSet = ScriptableObject.CreateInstance<PlayerLerpSet>();
			lerpSet.Accel = new PlayerLerpSet.PlayerLerp { Move = moveLerp };
			lerpSet.Decel = new PlayerLerpSet.PlayerLerp { Move = moveLerp };
			logic.LerpSets.Push(lerpSet);
		}

		// The water monitor the prefab holds and the dead states the player picks from when its health runs out.
		public static void AddDeadStates(PlayerLogic logic)
		{
			WaterStateMonitor monitor = logic.gameObject.AddComponent<WaterStateMonitor>();
			monitor.WaterDepthSettings = new WaterDepth();
			monitor.MyWaterTracker = new WaterTracker();
			logic.MyWaterStateMonitor = monitor;
			logic.States.AddNext(logic.gameObject, "State2DDead", logic.States.State2DDead, PlayerAnimationHash.AnimatorState2DDead, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.IsDeadState);
			logic.States.AddNext(logic.gameObject, "State2DSwimUnderwaterDie", logic.States.State2DSwimUnderwaterDie, PlayerAnimationHash.AnimatorState2DSwimUnderwaterDie, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.IsDeadState | StateFlagMask.Flags.IsSwimUnderwaterState);
		}

		// The Rewired actions the prefab's input store names for each of its buttons, started as PlayerLogic.Start does.
		public static PlayerInputStore StartInput(PlayerLogic logic)
		{
			PlayerInputStore store = logic.InputStore;
			store.Jump.RewiredAction = RewiredConsts.Action.Jump;
			store.Flap.RewiredAction = RewiredConsts.Action.Flap;
			store.LevelEnter.RewiredAction = RewiredConsts.Action.LevelEnter;
			store.Context.RewiredAction = RewiredConsts.Action.Interact;
			store.Crouch.RewiredAction = RewiredConsts.Action.Crouch;
			store.PushPull.RewiredAction = RewiredConsts.Action.PushPull;
			store.BasicAttack.RewiredAction = RewiredConsts.Action.Attack;
			store.Pickup.RewiredAction = RewiredConsts.Action.Pickup;
			store.GroundPound.RewiredAction = RewiredConsts.Action.GroundPound;
			store.TwirlJump.RewiredAction = RewiredConsts.Action.TwirlJump;
			store.LayleeThrow.RewiredAction = RewiredConsts.Action.LayleeThrow;
			store.EnterClimb2D.RewiredAction = RewiredConsts.Action.EnterClimb2D;
			store.EnterDoor2D.RewiredAction = RewiredConsts.Action.EnterDoor2D;
			store.TonicAction.RewiredAction = RewiredConsts.Action.TonicAction;
			store.ScrewThis.RewiredAction = RewiredConsts.Action.ScrewThis;
			store.MyStart(logic.transform);
			return store;
		}

		// The ground, input and jump started as PlayerLogic.Start does, and the player's attacker with the attacks the jump states start.
		public static void StartJump(PlayerLogic logic)
		{
			logic.Ground.MyStart(logic, logic.TickLog, logic.GravitySets);
			StartInput(logic);
			logic.Jump.MyStart(logic);
			foreach (AttackTypes type in new[] { AttackTypes.JumpOn, AttackTypes.SharpHead })
			{
				GameObject attack = new GameObject(type + "Attack");
				attack.transform.SetParent(logic.transform, false);
				attack.AddComponent<SphereCollider>().isTrigger = true;
				attack.AddComponent<Attack>().AttackType = type;
			}
			logic.MyPlayerAttacker = logic.gameObject.AddComponent<PlayerAttacker>();
		}
	}
}
