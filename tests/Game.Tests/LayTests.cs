using System.Collections.Generic;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LayTests : TestScene
	{
		static FSMOwner Bell(string name, Vector3 position)
		{
			GameObject go = new GameObject(name);
			go.transform.position = position;
			go.AddComponent<ObjectEventDispatcher>();
			SphereCollider zone = go.AddComponent<SphereCollider>();
			zone.radius = 1f;
			zone.isTrigger = true;
			go.AddComponent<LayleeBell>();
			FSMOwner owner = go.AddComponent<FSMOwner>();
			FSM fsm = ScriptableObject.CreateInstance<FSM>();
			ActionState waiting = fsm.AddActionState("Waiting");
			waiting.repeatStateActions = true;
			ActionState rung = fsm.AddActionState("Rung");
			rung.repeatStateActions = true;
			waiting.AddTransition(rung, new LayleeBell.CheckLayleeBellTriggeredEvent { EventDispatcher = EventDispatcherType.Object });
			owner.behaviour = fsm;
			return owner;
		}

		[Fact]
		public void LAY_05_BellRingsWhenTheCollectTriggerTouchesIt()
		{
			Add<LayleeBellTracker>("Bell tracker");
			FSMOwner near = Bell("Bell near", new Vector3(4f, 0f, 0f));
			FSMOwner far = Bell("Bell far", new Vector3(40f, 0f, 0f));
			FSMOwner hidden = Bell("Bell hidden", new Vector3(-40f, 0f, 0f));
			GameObject collect = new GameObject("Laylee collect trigger");
			Rigidbody body = collect.AddComponent<Rigidbody>();
			body.isKinematic = true;
			collect.AddComponent<SphereCollider>().isTrigger = true;
			collect.AddComponent<PickupCollectTrigger>();
			Frames(2);
			hidden.gameObject.SetActive(false);

			body.position = new Vector3(4f, 0.5f, 0f);
			Frames(3);
			Assert.Equal("Rung", near.currentRootStateName);
			Assert.NotEqual("Rung", far.currentRootStateName);

			Blackboard blackboard = new GameObject("Bell puzzle").AddComponent<Blackboard>();
			GetAllActiveLayleeBells task = new GetAllActiveLayleeBells { SaveAs = new BBParameter<List<LayleeBell>>(new List<LayleeBell>()) };
			ActionState list = new ActionState("List");
			list.AddAction(task);
			FSMOwner puzzle = blackboard.gameObject.AddComponent<FSMOwner>();
			FSM fsm = ScriptableObject.CreateInstance<FSM>();
			fsm.AddState(list);
			puzzle.behaviour = fsm;
			Frames(2);
			Assert.Equal(new[] { near.GetComponent<LayleeBell>(), far.GetComponent<LayleeBell>() }, task.SaveAs.value);
		}

		static TransformsBeeSwarm Swarm(string name, Vector3 position, GameObject beePrefab, int initialBees)
		{
			GameObject anchor = new GameObject(name + " anchor");
			anchor.transform.position = position;
			GameObject go = new GameObject(name);
			go.SetActive(false);
			go.AddComponent<TransformTargetTracker>().Target = anchor.transform;
			TransformsBeeSwarm swarm = go.AddComponent<TransformsBeeSwarm>();
			swarm.BeePrefab = beePrefab;
			swarm.InitialBees = initialBees;
			swarm.Hooks = new List<Transform>();
			for (int i = 0; i < 2; i++)
			{
				GameObject hook = new GameObject(name + " hook " + i);
				hook.transform.SetParent(go.transform, false);
				hook.transform.localPosition = new Vector3(i, 1f, 0f);
				swarm.Hooks.Add(hook.transform);
			}
			go.SetActive(true);
			return swarm;
		}

		[Fact]
		public void LAY_06_BeesFlyFromOneSwarmToTheOtherAndJoinIt()
		{
			Add<GameObjectPooler>("Pooler");
			GameObject beePrefab = new GameObject("Bee");
			beePrefab.SetActive(false);
			beePrefab.AddComponent<TrailRenderer>();
			beePrefab.AddComponent<PoolableGameObject>();
			beePrefab.AddComponent<PathFollowerAgent>();
			beePrefab.AddComponent<ObjectEventDispatcher>();
			beePrefab.AddComponent<Bee>();
			Frames(1);
			TransformsBeeSwarm hive = Swarm("Hive", new Vector3(-10f, 0f, 0f), beePrefab, 2);
			TransformsBeeSwarm guard = Swarm("Guard", new Vector3(10f, 0f, 0f), beePrefab, 0);
			Frames(1);
			Assert.Equal(2, hive.BeeCount);
			Assert.Equal(0, guard.BeeCount);

			BeeSwarm.TransferBees(hive, guard, 2, new TweenParams { Mode = TweenMode.Once, Ease = ETweens.OutQuad, Duration = 0.5f });
			Assert.Equal(0, hive.BeeCount);
			Seconds(0.25f);
			Assert.Equal(0, guard.BeeCount);
			Seconds(0.5f);
			Assert.Equal(2, guard.BeeCount);
			foreach (Transform hook in guard.Hooks)
			{
				Bee bee = hook.GetComponentInChildren<Bee>();
				Assert.NotNull(bee);
				Assert.Equal(hook.position, bee.transform.position);
			}
		}

		[Fact]
		public void LAY_07_RescuedBeesAreExtraHitsInA2DLevel()
		{
			SavegameManager saves = TestSaves.Services(TestSaves.World(1));
			WorldSetup worlds = saves.WorldSetup2DLevels;
			saves.NewGame(0);
			for (int i = 0; i < 3; i++)
				saves.SetOverworldBeeGuardRescued(saves.BeeGuardDataListOverworld.beeGuards[i]);
			MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState = LevelState.State1;
			GameObject level = new GameObject("WorldInfo");
			level.SetActive(false);
			WorldInfo info = level.AddComponent<WorldInfo>();
			info.worldID.worldSetup = worlds;
			info.UseBeeGuards = true;
			info.showWorldSplash = false;
			level.SetActive(true);

			PlayerLogic player = TestPlayer.Build(Vector3.zero);
			PlayerBeeGuardArmour armour = player.gameObject.AddComponent<PlayerBeeGuardArmour>();
			Frames(2);
			int depleted = 0;
			player.GetComponent<ObjectEventDispatcher>().Subscribe<PlayerBeeGuardArmourDepletedEvent>(e => depleted++);
			Assert.Equal(3, armour.CurrentArmour);

			Assert.Equal(0, armour.SubtractFromArmour(1));
			Assert.Equal(2, armour.CurrentArmour);
			Assert.True(armour.IsProtecting);
			Assert.Equal(1, armour.SubtractFromArmour(3));
			Assert.Equal(0, armour.CurrentArmour);
			Assert.False(armour.IsProtecting);
			Assert.Equal(1, depleted);
			Assert.Equal(1, armour.SubtractFromArmour(1));
		}

		static GameObject BeePrefab()
		{
			GameObject beePrefab = new GameObject("Bee");
			beePrefab.SetActive(false);
			beePrefab.AddComponent<TrailRenderer>();
			beePrefab.AddComponent<PoolableGameObject>();
			beePrefab.AddComponent<PathFollowerAgent>();
			beePrefab.AddComponent<ObjectEventDispatcher>();
			beePrefab.AddComponent<Bee>();
			return beePrefab;
		}

		[Fact]
		public void LAY_08_BeeGuardSwarmMirrorsTheArmour()
		{
			Add<GameObjectPooler>("Pooler");
			Add<TimeMachine>("TimeMachine");
			GameObject level = new GameObject("WorldInfo");
			level.SetActive(false);
			WorldInfo info = level.AddComponent<WorldInfo>();
			info.UseBeeGuards = true;
			info.showWorldSplash = false;
			level.SetActive(true);
			GameObject lossFx = new GameObject("Bee loss FX");
			lossFx.SetActive(false);
			lossFx.AddComponent<PoolableGameObject>();
			GameObject player = new GameObject("Player");
			player.AddComponent<ObjectEventDispatcher>();
			HealthArmour armour = player.AddComponent<HealthArmour>();
			GameObject guard = new GameObject("BeeGuardVisuals");
			guard.SetActive(false);
			guard.transform.SetParent(player.transform, false);
			guard.AddComponent<TransformTargetTracker>().Target = player.transform;
			BeeGuardVisuals visuals = guard.AddComponent<BeeGuardVisuals>();
			visuals.Armour = armour;
			visuals.BeeLossFX = lossFx;
			visuals.BeesOnArmour = 10;
			visuals.AudioEventBeeGuardDestroyed = new AK.Wwise.Event { Name = "Play_BeeGuard_Destroyed" };
			GameObject swarmObject = new GameObject("Armour bees");
			swarmObject.transform.SetParent(guard.transform, false);
			BeeGuardArmourVisual swarm = swarmObject.AddComponent<BeeGuardArmourVisual>();
			swarm.Armour = armour;
			swarm.BeePrefab = BeePrefab();
			swarm.MaxInstantiatedBees = 5;
			GameObject path = new GameObject("Path");
			path.transform.SetParent(swarmObject.transform, false);
			path.AddComponent<CircularPath>().Radius = 1f;
			guard.SetActive(true);
			Frames(1);
			Assert.False(guard.activeSelf);

			armour.AddToArmourIncreasingMax(3);
			Frames(1);
			Assert.True(guard.activeSelf);
			Assert.Equal(3, swarm.BeeCount);

			armour.SubtractFromArmour(1);
			Assert.Equal(2, swarm.BeeCount);
			Assert.Equal(0f, Time.timeScale);
			Assert.Single(AkSoundEngine.GetPostedEvents("Play_BeeGuard_Destroyed"));
			Assert.Single(Object.FindObjectsOfType<PoolableGameObject>(), p => p.name.StartsWith("Bee loss FX") && p.gameObject.activeSelf);
			Seconds(0.5f);
			Assert.Equal(1f, Time.timeScale);

			armour.SubtractFromArmour(2);
			Assert.False(guard.activeSelf);
		}

		// An explore gem as the level holds it: the pickup, and the gem that follows the player once it is collected.
		static CollectibleFollowPickup Gem(int identifier, Vector3 position)
		{
			GameObject go = new GameObject("Gem " + identifier);
			go.SetActive(false);
			go.transform.position = position;
			CollectibleFollowPickup pickup = go.AddComponent<CollectibleFollowPickup>();
			pickup.GetComponent<PickupData>().Identifier = identifier;
			pickup.Static = new GameObject("Static");
			pickup.Static.transform.SetParent(go.transform, false);
			GameObject trigger = new GameObject("Collect trigger");
			trigger.layer = Layers.LayerDetectionTrigger.ID;
			trigger.transform.SetParent(go.transform, false);
			trigger.AddComponent<SphereCollider>().isTrigger = true;
			trigger.AddComponent<BasePickupCollectTriggerEventSender>();
			GameObject follow = new GameObject("Gem follow " + identifier);
			follow.SetActive(false);
			follow.AddComponent<SimpleRotate>();
			ExploreGemFollow gemFollow = follow.AddComponent<ExploreGemFollow>();
			gemFollow.GemDeliveryTweenParams = new TweenParams { Mode = TweenMode.Once, Ease = ETweens.Linear, Duration = 0.5f };
			pickup.CollectibleFollow = gemFollow;
			go.SetActive(true);
			return pickup;
		}

		[Fact]
		public void LAY_09_DeliveredGemsFillThePrisonWhichOpensWhenFull()
		{
			Add<WorldInfo>("World info").IsScene2D = false;
			Add<PickupManager>("Pickup manager");
			Add<LevelCheckpointTracker>("Checkpoints");
			PlayerLogic player = TestPlayer.Build(new Vector3(-20f, 0f, 0f));
			TestPlayer.AddPickupCollector(player, Layers.LayerOnlyCollidesWithDetectionTrigger.ID);
			FollowList followers = player.gameObject.AddComponent<FollowList>();
			CollectibleFollowPickup[] gems = { Gem(0, new Vector3(-10f, 0f, 0f)), Gem(1, new Vector3(-5f, 0f, 0f)) };

			GameObject prisonObject = new GameObject("Bee prison");
			prisonObject.SetActive(false);
			prisonObject.layer = Layers.LayerOnlyCollidesWithPlayer.ID;
			prisonObject.AddComponent<BoxCollider>().isTrigger = true;
			BeePrison prison = prisonObject.AddComponent<BeePrison>();
			prison.Gems = new ObjectToggle[2];
			for (int i = 0; i < 2; i++)
			{
				GameObject slot = new GameObject("Slot " + i);
				slot.transform.SetParent(prisonObject.transform, false);
				slot.transform.localPosition = new Vector3(i, 2f, 0f);
				prison.Gems[i] = slot.AddComponent<ObjectToggle>();
				prison.Gems[i].ObjectOnByDefault = false;
				prison.Gems[i].ObjectOn = new GameObject("Slot gem " + i);
				prison.Gems[i].ObjectOn.transform.SetParent(slot.transform, false);
			}
			GameObject cage = new GameObject("Cage");
			cage.transform.SetParent(prisonObject.transform, false);
			prison.CageReleaseAnimator = cage.AddComponent<Animator>();
			cage.AddComponent<AnimationEventHandler>();
			prison.BeeHiveAttackableCollider = prisonObject.AddComponent<CapsuleCollider>();
			prison.BeeHiveAttackableCollider.enabled = false;
			prison.Checkpoint = new GameObject("Prison checkpoint").AddComponent<LevelCheckpoint>();
			prison.AKGemMusicStates = new[] { new AK.Wwise.State { GroupName = "Gems", Name = "One" }, new AK.Wwise.State { GroupName = "Gems", Name = "Two" } };
			prison.AkEventExploreGemDelivered = new AK.Wwise.Event { Name = "Play_Gem_Delivered" };
			prison.AkEventLastExploreGemDelivered = new AK.Wwise.Event { Name = "Play_Last_Gem_Delivered" };
			prisonObject.SetActive(true);
			Frames(2);
			Assert.False(prison.Gems[0].ObjectOn.activeSelf);

			player.transform.position = gems[0].transform.position;
			Frames(2);
			player.transform.position = gems[1].transform.position;
			Frames(2);
			Assert.False(gems[0].gameObject.activeSelf);
			Assert.True(gems[1].CollectibleFollow.gameObject.activeSelf);
			Assert.Equal(1, gems[1].CollectibleFollow.Identifier);

			player.transform.position = prisonObject.transform.position;
			Frames(2);
			Assert.Equal(2, prison.MusicStateCounter);
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(2, prison.LockCounter);
			Seconds(1f);
			Assert.Equal(0, prison.LockCounter);
			Assert.True(prison.Gems[0].ObjectOn.activeSelf && prison.Gems[1].ObjectOn.activeSelf);
			Assert.False(gems[0].CollectibleFollow.gameObject.activeSelf);
			Assert.Equal(2, AkSoundEngine.GetPostedEvents("Play_Gem_Delivered").Count);
			Assert.Single(AkSoundEngine.GetPostedEvents("Play_Last_Gem_Delivered"));
			Assert.True(prison.CageReleaseAnimator.GetBool("AllGemsCollected"));
			Assert.True(prison.BeeHiveAttackableCollider.enabled);
			Assert.True(prison.enabled);
		}

		// The player with the pickup collector it carries and Laylee's pickup trigger as the prefab holds them.
		static PlayerLogic PlayerWithLaylee(Vector3 position, bool spawn2D = false)
		{
			PlayerLogic logic = spawn2D ? TestPlayer.Spawn(position, true) : TestPlayer.Build(position);
			TestPlayer.AddPickupCollector(logic, Layers.LayerDefault.ID);
			DetachedLaylee laylee = logic.MyPlayerLayleeHandler.DetachedLaylee;
			laylee.PickupTrigger.gameObject.AddComponent<LayleePickupTrigger>();
			laylee.AnimationBlender = laylee.Animator.gameObject.AddComponent<AnimationBlender>();
			logic.MyPlayerLayleeHandler.VisualEffects = logic.MyVisualEffects;
			logic.MyPlayerLayleeHandler.SoundEffects = logic.MySoundEffects;
			return logic;
		}

		static Attack Spikes()
		{
			return AttackAt("Spikes", new Vector3(0f, -50f, 0f));
		}

		[Fact]
		public void LAY_01_AHitSendsLayleeOffAndCatchingHerRestoresHealth()
		{
			Add<AttackDataManager>("AttackDataManager").DefaultAttackData.Damage = 1;
			PlayerLogic logic = PlayerWithLaylee(Vector3.zero);
			PlayerLayleeHandler handler = logic.MyPlayerLayleeHandler;
			handler.HitFreezeSeconds = 0.2f;
			DetachedLaylee laylee = handler.DetachedLaylee;
			Attack spikes = Spikes();
			List<PlayerLayleeHandler.Status> statuses = new List<PlayerLayleeHandler.Status>();
			EventDispatcher<PlayerStatusChangedEvent>.Subscribe(e => statuses.Add(e.Status));
			Frames(1);
			Assert.Equal(2, logic.MyHealth.CurrentHealth);

			spikes.PerformAttack(logic.GetComponent<AttackableCollider>());
			Assert.Equal(PlayerLayleeHandler.Status.Yooka, handler.GetCurrentStatus());
			Assert.False(handler.LayleeSkinnedMeshRenderer.gameObject.activeSelf);
			Assert.Equal(AkSoundEngine.GetIDFromString("LAYLEE_SEPERATED"), AkSoundEngine.GetState("LAYLEE_REMOVABLE"));
			Assert.True(laylee.gameObject.activeSelf);
			Assert.Equal(0f, Time.timeScale);
			Seconds(0.5f);
			Assert.Equal(1f, Time.timeScale);
			Assert.True(laylee.PickupTrigger.enabled);

			logic.transform.position = laylee.transform.position;
			Seconds(0.5f);
			Assert.False(laylee.gameObject.activeSelf);
			Assert.Equal(2, logic.MyHealth.CurrentHealth);
			Assert.True(handler.LayleeSkinnedMeshRenderer.gameObject.activeSelf);
			Assert.Equal(AkSoundEngine.GetIDFromString("LAYLEE_ONBOARD"), AkSoundEngine.GetState("LAYLEE_REMOVABLE"));
			Assert.Equal(PlayerLayleeHandler.Status.Yooka, statuses[0]);
			Assert.Equal(PlayerLayleeHandler.Status.YookaAndLaylee, statuses[statuses.Count - 1]);
		}

		// Laylee's animator controller: her leave and return animations end in states that tell her object they were entered.
		static void LayleeAnimator(DetachedLaylee laylee)
		{
			RuntimeAnimatorController controller = new RuntimeAnimatorController();
			controller.AddState("2DLayleeDetachedFly");
			foreach (string anim in new[] { "2DHitLayleeLeave", "2DLayleeReturn", "2DLayleeReturnHighFive" })
			{
				AnimationClip clip = new AnimationClip { name = anim };
				clip.SetCurve("", typeof(Transform), "m_LocalPosition.x", AnimationCurve.Linear(0f, 0f, 0.3f, 0f));
				controller.AddState(anim, clip);
			}
			controller.AddState("2DLayleeLeaveEnd");
			controller.AddState("2DLayleeReturnEnd");
			controller.AddTransition("2DHitLayleeLeave", "2DLayleeLeaveEnd", null, 1f);
			controller.AddTransition("2DLayleeReturn", "2DLayleeReturnEnd", null, 1f);
			controller.AddTransition("2DLayleeReturnHighFive", "2DLayleeReturnEnd", null, 1f);
			laylee.Animator.runtimeAnimatorController = controller;
			laylee.Animator.updateMode = AnimatorUpdateMode.UnscaledTime;
			laylee.Animator.AddBehaviour<SendObjectEventForStateEnter>("2DLayleeLeaveEnd");
			laylee.Animator.AddBehaviour<SendObjectEventForStateEnter>("2DLayleeReturnEnd");
		}

		static LayleeMovementSettings Flutter(float flyTime)
		{
			LayleeMovementSettings settings = ScriptableObject.CreateInstance<LayleeMovementSettings>();
			settings.FlyTimeSeconds = flyTime;
			settings.TargetAreaBounds = new Bounds(Vector3.zero, new Vector3(20f, 10f, 2f));
			return settings;
		}

		[Fact]
		public void LAY_02_DetachedLayleeFliesOffUnlessCaughtAndTellsHowLongSheStays()
		{
			Add<AttackDataManager>("AttackDataManager").DefaultAttackData.Damage = 1;
			PlayerLogic logic = PlayerWithLaylee(Vector3.zero);
			DetachedLaylee laylee = logic.MyPlayerLayleeHandler.DetachedLaylee;
			((LayleeFlyFromDetach)laylee.LayleeFlyFromRecollectionBehaviour).MovementSettings = new[] { Flutter(1f), Flutter(0.5f) };
			Attack spikes = Spikes();
			Blackboard level = new GameObject("Level").AddComponent<Blackboard>();
			level.AddVariable("FlyTime", 0f);
			FSMOwner owner = level.gameObject.AddComponent<FSMOwner>();
			FSM fsm = ScriptableObject.CreateInstance<FSM>();
			ActionState waiting = fsm.AddActionState("Waiting");
			waiting.repeatStateActions = true;
			ActionState started = fsm.AddActionState("Started");
			started.repeatStateActions = true;
			waiting.AddTransition(started, new CheckLayleeStartedFlyFromEvent { SaveAsFlyTimeSeconds = new BBParameter<float> { name = "FlyTime" } });
			started.AddTransition(waiting, new CheckLayleeStartedFlyFromEvent { SaveAsFlyTimeSeconds = new BBParameter<float> { name = "FlyTime" } });
			owner.behaviour = fsm;
			Frames(1);

			spikes.PerformAttack(logic.GetComponent<AttackableCollider>());
			Frames(1);
			Assert.Equal("Started", owner.currentRootStateName);
			Assert.Equal(1f, level.GetVariable<float>("FlyTime").value);
			Seconds(0.5f);
			logic.transform.position = laylee.transform.position;
			Seconds(0.5f);
			Assert.Equal(2, logic.MyHealth.CurrentHealth);
			logic.transform.position = new Vector3(0f, -30f, 0f);
			Seconds(logic.MyPlayerAttackable.RecoveryWindowModeDefaultDuration + 0.5f);

			spikes.PerformAttack(logic.GetComponent<AttackableCollider>());
			Frames(1);
			Assert.Equal("Waiting", owner.currentRootStateName);
			Assert.Equal(0.5f, level.GetVariable<float>("FlyTime").value);
			Seconds(1.5f);
			Assert.True(laylee.gameObject.activeSelf);
			Assert.False(laylee.PickupTrigger.enabled);
			Seconds(2f);
			Assert.False(laylee.gameObject.activeSelf);
			Assert.Equal(1, logic.MyHealth.CurrentHealth);
			Assert.Equal(2, laylee.NumberOfTimesUsedFlyFrom);
		}

		[Fact]
		public void LAY_03_InstantBehavioursReturnAndDetachLayleeOnHerAnimations()
		{
			Add<AttackDataManager>("AttackDataManager").DefaultAttackData.Damage = 1;
			PlayerLogic logic = PlayerWithLaylee(Vector3.zero);
			DetachedLaylee laylee = logic.MyPlayerLayleeHandler.DetachedLaylee;
			LayleeAnimator(laylee);
			Attack spikes = Spikes();
			logic.MyPlayerLayleeHandler.SetCurrentStatus(PlayerLayleeHandler.Status.Yooka);
			FSMOwner owner = laylee.gameObject.AddComponent<FSMOwner>();
			FSM fsm = ScriptableObject.CreateInstance<FSM>();
			ActionState sendBack = fsm.AddActionState("Send back");
			sendBack.AddAction(new ExecuteFunction_DetachedLaylee_SetFlyFromRecollectionBehaviour { layleeFlyBehaviourValue = new BBParameter<LayleeFlyBehaviour>(laylee.LayleeFlyFromInstantBehaviour) });
			sendBack.AddAction(new ExecuteFunction_DetachedLaylee_FlyToPlayer());
			owner.behaviour = fsm;
			Frames(1);
			Assert.Equal(0f, Time.timeScale);
			Assert.False(logic.MyPlayerLayleeHandler.LayleeSkinnedMeshRenderer.gameObject.activeSelf);
			Seconds(0.5f);
			Assert.False(laylee.gameObject.activeSelf);
			Assert.Equal(2, logic.MyHealth.CurrentHealth);
			Assert.True(logic.MyPlayerLayleeHandler.LayleeSkinnedMeshRenderer.gameObject.activeSelf);
			Assert.Equal(1f, Time.timeScale);

			spikes.PerformAttack(logic.GetComponent<AttackableCollider>());
			Frames(1);
			Assert.True(laylee.gameObject.activeSelf);
			Assert.False(laylee.PickupTrigger.enabled);
			Seconds(0.5f);
			Assert.False(laylee.gameObject.activeSelf);
			Assert.Equal(1, logic.MyHealth.CurrentHealth);
			Assert.Equal(0, laylee.NumberOfTimesUsedFlyFrom);
		}
	
		[Fact]
		public void LAY_04_ThrownLayleeCostsHealthAndReturnsAfterHerDistanceOrAHit()
		{
			new GameObject("Camera 2D").AddComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>();
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			PlayerLogic logic = PlayerWithLaylee(Vector3.zero, true);
			logic.GetComponentInChildren<PickupCollectTrigger>().transform.localPosition = new Vector3(0f, 1f, 0f);
			DetachedLaylee laylee = logic.MyPlayerLayleeHandler.DetachedLaylee;
			LayleeThrow toss = (LayleeThrow)laylee.LayleeThrowBehaviour;
			toss.ForwardSpeed = 10f;
			toss.ReturnSpeed = 10f;
			toss.TurnSpeed = 720f;
			toss.ForwardSpeedScalarCurve = toss.ReturnSpeedScalarCurve = toss.TurnSpeedScalarCurve = AnimationCurve.Constant(0f, 10f, 1f);
			toss.ThrowDistance = 2f;
			Attacker attacker = laylee.GetComponent<Attacker>();
			logic.MyPlayerAbilities.AddAbility(logic.States.Common.CommonLayleeThrow.PlayerAbilityID, ScriptableObject.CreateInstance<PlayerAbility>());
			Frames(1);

			float furthest = Throw(logic, laylee, attacker);
			Assert.InRange(furthest, 2f, 3.2f);
			Assert.False(laylee.gameObject.activeSelf);
			Assert.Equal(2, logic.MyHealth.CurrentHealth);

			toss.ThrowDistance = 5f;
			BoxCollider wall = new GameObject("Wall").AddComponent<BoxCollider>();
			wall.transform.position = new Vector3(3f, 1f, 0f);
			wall.size = new Vector3(1f, 4f, 4f);
			furthest = Throw(logic, laylee, attacker);
			Assert.InRange(furthest, 1f, 2.6f);
			Assert.False(laylee.gameObject.activeSelf);
			Assert.Equal(2, logic.MyHealth.CurrentHealth);
		}

		// Laylee thrown by her button: away with her attack at the cost of 1 health, then back to the player; how far she went.
		static float Throw(PlayerLogic logic, DetachedLaylee laylee, Attacker attacker)
		{
			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.LayleeThrow, true);
			Frames(2);
			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.LayleeThrow, false);
			Assert.True(laylee.gameObject.activeSelf);
			Assert.True(attacker.IsAttackActive(AttackTypes.LayleeThrow));
			Assert.Equal(1, logic.MyHealth.CurrentHealth);
			float furthest = 0f;
			for (int frame = 0; frame < 150; frame++)
			{
				Frames(1);
				furthest = Mathf.Max(furthest, laylee.transform.position.x);
			}
			Assert.False(attacker.IsAttackActive(AttackTypes.LayleeThrow));
			return furthest;
		}
	}
}
