using NodeCanvas.StateMachines;
using NodeCanvas.Tasks.Actions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BosTests : TestScene
	{
		static FSM Pattern(string name, bool interruptible)
		{
			FSM fsm = ScriptableObject.CreateInstance<FSM>();
			fsm.name = name;
			fsm.AddActionState("Attack").AddAction(new WaitForNextFrame());
			if (interruptible)
				fsm.AddActionState("Interrupted").AddAction(new WaitForNextFrame());
			return fsm;
		}

		static int NextPattern(BossAttackPatternSequence sequence)
		{
			int current = sequence.CurrentPattern;
			for (int i = 0; i < 10 && sequence.CurrentPattern == current; i++)
				Frames(1);
			return sequence.CurrentPattern;
		}

		[Fact]
		public void BOS_02_PatternSequenceRunsPatternsInTurn()
		{
			FSMOwner owner = Add<FSMOwner>("Boss patterns");
			BossAttackPatternSequence sequence = ScriptableObject.CreateInstance<BossAttackPatternSequence>();
			sequence.AttackPatterns = new[] { Pattern("Shots", false), Pattern("Charge", true), Pattern("Bombs", false) };
			Frames(1);
			sequence.Init(owner);
			sequence.StartNextAttackPattern();
			Assert.Equal(0, sequence.CurrentPattern);
			Assert.Same(sequence.AttackPatterns[0], owner.behaviour);

			Assert.Equal(1, NextPattern(sequence));
			Assert.True(owner.isRunning);

			Assert.False(sequence.Interrupt());
			sequence.SetInterruptable(true);
			Assert.True(sequence.Interrupt());
			Assert.Equal("Interrupted", owner.currentRootStateName);
			sequence.SetInterruptable(false);

			Assert.Equal(2, NextPattern(sequence));
			Assert.Equal(0, NextPattern(sequence));

			sequence.SetInterruptable(true);
			Assert.True(sequence.Interrupt());
			Frames(3);
			Assert.Equal(1, sequence.CurrentPattern);
			Assert.Equal("Interrupted", owner.currentRootStateName);
		}

		[Fact]
		public void BOS_01_HitFlashTweensTheBossMaterials()
		{
			GameObject body = new GameObject("Boss body");
			body.SetActive(false);
			MeshRenderer renderer = body.AddComponent<MeshRenderer>();
			renderer.material = new Material(Shader.Find("Standard"));
			TweenRendererMaterialColor tween = body.AddComponent<TweenRendererMaterialColor>();
			tween.Start = Color.white;
			tween.Params.Ease = ETweens.Linear;
			tween.enabled = false;
			body.SetActive(true);
			BossFlash flash = Add<BossFlash>("Boss");
			flash.MaterialTweens = new[] { tween };
			flash.Duration = 0.5f;
			Frames(1);
			Assert.Equal(Color.white, renderer.material.GetColor("_Color"));

			flash.StartFlash(Color.red);
			Seconds(0.25f);
			Color halfway = renderer.material.GetColor("_Color");
			Assert.Equal(1f, halfway.r, 3);
			Assert.InRange(halfway.g, 0.3f, 0.7f);
			Assert.True(tween.enabled);

			Seconds(0.5f);
			Assert.Equal(Color.red, renderer.material.GetColor("_Color"));
			Assert.False(tween.enabled);

			flash.StartFlash(Color.yellow);
			flash.DoReset();
			Frames(2);
			Assert.Equal(Color.white, renderer.material.GetColor("_Color"));
		}

		[Fact]
		public void BOS_03_BombStretchesItsDecalDownToTheGround()
		{
			GameObject ground = new GameObject("Ground");
			ground.AddComponent<BoxCollider>().size = new Vector3(20f, 1f, 20f);
			GameObject bombObject = new GameObject("Bomb");
			bombObject.SetActive(false);
			bombObject.transform.position = new Vector3(2f, 6.5f, 0f);
			GameObject decal = new GameObject("Decal");
			decal.transform.SetParent(bombObject.transform, false);
			BossBomb bomb = bombObject.AddComponent<BossBomb>();
			bomb.HitMask = ~0;
			bomb.Decal = decal.transform;
			bombObject.SetActive(true);
			Frames(2);
			Assert.Equal(3.25f, decal.transform.localScale.y, 3);
			Assert.Equal(-1.5f, decal.transform.localPosition.z, 3);
			Assert.Equal(1f, decal.transform.localScale.x, 3);

			bombObject.transform.position = new Vector3(2f, 2.5f, 0f);
			Frames(2);
			Assert.Equal(1.25f, decal.transform.localScale.y, 3);
			Assert.Equal(-0.5f, decal.transform.localPosition.z, 3);
		}

		[Fact]
		public void BOS_05_ShieldRefillsItsBrokenSegmentsWhenActivated()
		{
			GameObject shieldObject = new GameObject("Shield");
			shieldObject.SetActive(false);
			GameObject[] segments = new GameObject[3];
			for (int i = 0; i < segments.Length; i++)
			{
				segments[i] = new GameObject("Segment " + i);
				segments[i].transform.SetParent(shieldObject.transform, false);
				segments[i].AddComponent<Health>().MaxHealth = 1;
				segments[i].AddComponent<Attackable>().Type = EAttackables.Boss;
			}
			BossShield shield = shieldObject.AddComponent<BossShield>();
			shieldObject.SetActive(true);
			Frames(1);

			segments[0].SetActive(false);
			segments[2].SetActive(false);
			shield.Activate();
			Assert.All(segments, s => Assert.True(s.activeSelf));

			shield.Deactivate();
			Assert.False(shieldObject.activeSelf);
			segments[1].SetActive(false);
			shield.Activate();
			Assert.True(shieldObject.activeSelf);
			Assert.All(segments, s => Assert.True(s.activeSelf));
		}

		[Fact]
		public void BOS_07_ShieldTasksDropAndRaiseTheWholeShield()
		{
			GameObject shieldObject = new GameObject("Shield");
			shieldObject.SetActive(false);
			GameObject[] segments = new GameObject[2];
			for (int i = 0; i < segments.Length; i++)
			{
				segments[i] = new GameObject("Segment " + i);
				segments[i].transform.SetParent(shieldObject.transform, false);
				segments[i].AddComponent<Attackable>().Type = EAttackables.Boss;
			}
			shieldObject.AddComponent<BossShield>();
			shieldObject.SetActive(true);
			Frames(1);

			Assert.Equal(NodeCanvas.Framework.Status.Success, new ExecuteFunction_Boss_StopShield().ExecuteAction(shieldObject.transform, null));
			Assert.False(shieldObject.activeSelf);
			Assert.Equal(NodeCanvas.Framework.Status.Success, new ExecuteFunction_Boss_StartShield().ExecuteAction(shieldObject.transform, null));
			Assert.True(shieldObject.activeSelf);
		}

		// The hive-mind boss as its prefab holds it: body, model, extensions, attack scheduler and encounter FSM owner.
		static BossController Boss(Vector3 position, RuntimeAnimatorController animations)
		{
			GameObject data = new GameObject("AttackDataManager");
			data.SetActive(false);
			data.AddComponent<AttackDataManager>().AttackDataList = new System.Collections.Generic.List<AttackDataManager.AttackData>();
			data.SetActive(true);
			GameObject boss = new GameObject("Boss");
			boss.SetActive(false);
			boss.transform.position = position;
			GameObject model = new GameObject("Model");
			model.transform.SetParent(boss.transform, false);
			Animator animator = model.AddComponent<Animator>();
			animator.runtimeAnimatorController = animations;
			model.AddComponent<ModelHookLookup>();
			model.AddComponent<AnimationEventHandler>();
			model.AddComponent<VisualEffects>();
			boss.AddComponent<ObjectEventDispatcher>();
			boss.AddComponent<HealthArmour>();
			boss.AddComponent<Health>().MaxHealth = 3;
			boss.AddComponent<Rigidbody>().useGravity = false;
			boss.AddComponent<RigidbodyMover>();
			boss.AddComponent<SphereCollider>();
			boss.AddComponent<Attackable>().Type = EAttackables.Boss;
			boss.AddComponent<Attacker>();
			GameObject body = new GameObject("Body attack");
			body.layer = Layers.LayerAttack.ID;
			body.transform.SetParent(boss.transform, false);
			body.AddComponent<SphereCollider>().isTrigger = true;
			body.AddComponent<Attack>().AttackType = AttackTypes.BossGeneric;
			boss.AddComponent<PathFollowerAgent>();
			boss.AddComponent<PathFollowerAgentLookAt>().enabled = false;
			boss.AddComponent<EnemyLeaning>();
			boss.AddComponent<BossLookAt>();
			boss.AddComponent<BossFlash>();
			boss.AddComponent<BossStunned>().enabled = false;
			boss.AddComponent<BossPlayerControl>().enabled = false;
			boss.AddComponent<PlayerTargetTracker>();
			boss.AddComponent<FSMOwner>();
			boss.AddComponent<BossAttackScheduler>();
			BossController controller = boss.AddComponent<BossController>();
			controller.EnemyMain = boss;
			controller.RigidBody = boss.GetComponent<Rigidbody>();
			controller.Colliders = new System.Collections.Generic.List<Collider>();
			controller.DeactivateOnDeath = new System.Collections.Generic.List<GameObject>();
			controller.TriggerableComponents = new System.Collections.Generic.List<Behaviour>();
			controller.GroundReference = new GameObject("Arena floor").transform;
			return controller;
		}

		static GameObject Pooled(string name)
		{
			GameObject pooled = new GameObject(name);
			pooled.SetActive(false);
			pooled.AddComponent<PoolableGameObject>();
			return pooled;
		}

		static int Copies(GameObject prefab)
		{
			return System.Array.FindAll(Object.FindObjectsOfType<GameObject>(), g => g != prefab && g.name.StartsWith(prefab.name)).Length;
		}

		[Fact]
		public void BOS_04_GroundPoundShockwaveMissilesOnCueAndPathAttackWithTimedSounds()
		{
			Add<GameObjectPooler>("Pooler");
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			PlayerLogic player = TestPlayer.Build(new Vector3(0f, 0f, 0f));
			player.GetComponent<Rigidbody>().useGravity = false;
			AnimationClip volley = new AnimationClip();
			volley.AddEvent(new AnimationEvent { functionName = "UpdateFlag", stringParameter = "Shoot", time = 0.25f });
			RuntimeAnimatorController animations = new RuntimeAnimatorController();
			animations.AddState("Flying");
			animations.AddState("MissileShooting", volley, 0, "", 1f, true);
			BossController boss = Boss(new Vector3(4f, 8f, 0f), animations);

			GameObject shockwave = Pooled("Shockwave");
			GameObject dust = Pooled("Ground pound dust");
			GameObject marker = new GameObject("Ground pound trigger");
			marker.SetActive(false);
			marker.transform.position = new Vector3(4f, 1f, 0f);
			marker.AddComponent<BoxCollider>().isTrigger = true;
			BossGroundPoundAttack pound = boss.gameObject.AddComponent<BossGroundPoundAttack>();
			pound.Trigger = marker.AddComponent<BossGroundPoundAttackTrigger>();
			pound.GroundPoundAttack = shockwave;
			pound.GroundPoundFX = dust;

			GameObject missile = Pooled("Missile");
			missile.AddComponent<Rigidbody>().useGravity = false;
			missile.AddComponent<Destroy>();
			missile.AddComponent<RigidbodyMover>();
			missile.AddComponent<Projectile>().MaxLifeTime = 3f;
			GameObject launcherObject = new GameObject("Missile launcher");
			launcherObject.transform.SetParent(boss.transform, false);
			ProjectileLauncher launcher = launcherObject.AddComponent<ProjectileLauncher>();
			launcher.Owner = boss.gameObject;
			launcher.ObjEventDispatcher = boss.GetComponent<ObjectEventDispatcher>();
			BossHomingMissileAttack missiles = boss.gameObject.AddComponent<BossHomingMissileAttack>();
			missiles.Launcher = launcher;
			missiles.Params = new ProjectileLauncherParams { Projectile = missile, TimeBetweenShots = 5f };
			GameObject pathObject = new GameObject("Swoop path");
			pathObject.SetActive(false);
			PointsPath swoop = pathObject.AddComponent<PointsPath>();
			swoop.Points.Add(new GameObject("Swoop start").transform);
			swoop.Points[0].position = new Vector3(4f, 1.5f, 0f);
			Transform end = new GameObject("Swoop end").transform;
			end.position = new Vector3(-6f, 1.5f, 0f);
			swoop.Points.Add(end);
			swoop.PathLength = 10f;
			pathObject.SetActive(true);
			BossPathAttack path = boss.gameObject.AddComponent<BossPathAttack>();
			path.PathFollowerAgent = boss.GetComponent<PathFollowerAgent>();
			path.Params = new PathFollower.InitialiseParams { Path = swoop, TraversalParams = new PathTraversalParams { Type = PathTraversalParams.TypeEnum.TimeSeconds, TimeSeconds = 1f } };
			path.AudioEvents = new System.Collections.Generic.List<BossPathAttack.TimedAKEvent> {
				new BossPathAttack.TimedAKEvent { Time = 0.2f, Event = new AK.Wwise.Event { Name = "Play_Boss_Swoop" } },
				new BossPathAttack.TimedAKEvent { Time = 0.6f, Event = new AK.Wwise.Event { Name = "Play_Boss_Roar" } } };
			path.OnStopEvent = new AK.Wwise.Event { Name = "Stop_Boss_Swoop" };
			int fired = 0;
			boss.GetComponent<ObjectEventDispatcher>().Subscribe<ProjectileFiredEvent>(e => fired++);

			FSM encounter = new FSM();
			ActionState poundState = encounter.AddActionState("Ground pound");
			poundState.AddAction(new ExecuteFunction_IEnemyAttackModule_StartAttack { attack = new NodeCanvas.Framework.BBParameter<IEnemyAttackModule> { value = pound } });
			ActionState missileState = encounter.AddActionState("Missiles");
			missileState.AddAction(new ExecuteFunction_IEnemyAttackModule_StopAttack { attack = new NodeCanvas.Framework.BBParameter<IEnemyAttackModule> { value = pound } });
			missileState.AddAction(new ExecuteFunction_IEnemyAttackModule_StartAttack { attack = new NodeCanvas.Framework.BBParameter<IEnemyAttackModule> { value = missiles } });
			poundState.AddTransition(missileState, new NodeCanvas.Tasks.Conditions.CheckEvent { eventName = "Landed" });
			ActionState swoopState = encounter.AddActionState("Swoop");
			swoopState.AddAction(new ExecuteFunction_IEnemyAttackModule_StopAttack { attack = new NodeCanvas.Framework.BBParameter<IEnemyAttackModule> { value = missiles } });
			swoopState.AddAction(new ExecuteFunction_IEnemyAttackModule_StartAttack { attack = new NodeCanvas.Framework.BBParameter<IEnemyAttackModule> { value = path } });
			missileState.AddTransition(swoopState, new NodeCanvas.Tasks.Conditions.CheckEvent { eventName = "Swoop" });
			boss.gameObject.SetActive(true);
			Frames(2);
			boss.GetComponent<FSMOwner>().StartBehaviour(encounter);
			Frames(2);
			Assert.True(marker.activeSelf);
			Assert.Equal(0, Copies(shockwave));

			boss.transform.position = new Vector3(4f, 1.5f, 0f);
			Frames(2);
			GameObject wave = System.Array.Find(Object.FindObjectsOfType<GameObject>(), g => g != shockwave && g.name.StartsWith("Shockwave"));
			Assert.Equal(new Vector3(4f, 1.5f, 0f), wave.transform.position);
			Assert.Equal(1, Copies(dust));

			boss.GetComponent<FSMOwner>().SendEvent("Landed");
			Frames(2);
			Assert.False(marker.activeSelf);
			Assert.Equal(0, fired);
			Seconds(0.3f);
			Assert.True(boss.Animator.GetCurrentAnimatorStateInfo(0).IsName("MissileShooting"));
			Assert.Equal(1, fired);
			Seconds(1f);
			Assert.Equal(2, fired);

			AkSoundEngine.ClearRecords();
			boss.GetComponent<FSMOwner>().SendEvent("Swoop");
			Seconds(0.3f);
			Assert.Single(AkSoundEngine.GetPostedEvents("Play_Boss_Swoop"));
			Assert.Empty(AkSoundEngine.GetPostedEvents("Play_Boss_Roar"));
			Seconds(0.4f);
			Assert.Single(AkSoundEngine.GetPostedEvents("Play_Boss_Roar"));
			Assert.Empty(AkSoundEngine.GetPostedEvents("Stop_Boss_Swoop"));
			Seconds(0.5f);
			Assert.Single(AkSoundEngine.GetPostedEvents("Stop_Boss_Swoop"));
			Assert.True(Vector3.Distance(end.position, boss.transform.position) < 0.5f);
			Assert.False(path.enabled);
		}

		[Fact]
		public void BOS_06_GraphDropsAndRetakesTheHiveMindThenStunsAndTurnsTheBoss()
		{
			Add<GameObjectPooler>("Pooler");
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			PlayerLogic player = TestPlayer.Build(new Vector3(0f, 0f, 0f));
			player.GetComponent<Rigidbody>().useGravity = false;
			AnimationClip pickup = new AnimationClip();
			pickup.AddEvent(new AnimationEvent { functionName = "UpdateFlag", stringParameter = "HiveMindPickedUp", time = 0.2f });
			RuntimeAnimatorController animations = new RuntimeAnimatorController();
			animations.AddState("Flying");
			animations.AddState("HiveMindLost");
			animations.AddState("HiveMindPickup", pickup);
			BossController boss = Boss(new Vector3(-3f, 8f, 0f), animations);
			boss.GroundReference.position = new Vector3(0f, 1f, 0f);
			BossStunned stunned = boss.GetComponent<BossStunned>();
			stunned.FallSpeed = 14f;
			GameObject crown = new GameObject("Crown");
			crown.transform.SetParent(boss.GetComponentInChildren<Animator>(true).transform, false);
			crown.transform.localPosition = new Vector3(0f, 1f, 0f);
			boss.HiveMindHook = ScriptableObject.CreateInstance<ModelHookID>();
			boss.GetComponentInChildren<ModelHookLookup>(true).Hooks.Add(new ModelHookLookup.ModelHook { HookID = boss.HiveMindHook, Transform = crown.transform });
			boss.HiveMind = new GameObject("Hive mind");
			boss.HiveMind.AddComponent<Rigidbody>().useGravity = false;
			boss.HiveMindDropForce = 2f;
			boss.HiveMindDissapearFX = Pooled("Hive mind puff");

			FSM encounter = new FSM();
			ActionState drop = encounter.AddActionState("Drop hive mind");
			drop.AddAction(new NodeCanvas.Tasks.Actions.Boss_DropHiveMind());
			ActionState retake = encounter.AddActionState("Retake hive mind");
			retake.AddAction(new NodeCanvas.Tasks.Actions.Boss_PickupHiveMind());
			ActionState stun = encounter.AddActionState("Stun");
			stun.AddAction(new NodeCanvas.Tasks.Actions.Boss_Stun());
			ActionState look = encounter.AddActionState("Look right");
			look.AddAction(new NodeCanvas.Tasks.Actions.Boss_LookAt { Direction = Vector3.right });
			drop.AddTransition(retake, new NodeCanvas.Tasks.Conditions.CheckEvent { eventName = "Retake" });
			retake.AddTransition(stun);
			stun.AddTransition(look, new NodeCanvas.Tasks.Conditions.CheckEvent { eventName = "Look" });
			boss.gameObject.SetActive(true);
			Frames(1);
			boss.GetComponent<FSMOwner>().StartBehaviour(encounter);
			Frames(2);
			Assert.False(boss.HasHiveMind());
			Assert.False(crown.activeSelf);
			Assert.True(boss.HiveMind.activeSelf);
			Assert.Equal(EAttackables.BossOnlyHiveMind, boss.Attackable.Type);
			Seconds(0.5f);
			Assert.True(boss.HiveMind.transform.position.x > -3f);

			boss.GetComponent<Health>().SubtractHealth(1);
			boss.GetComponent<FSMOwner>().SendEvent("Retake");
			Frames(2);
			Assert.Equal("Retake hive mind", boss.GetComponent<FSMOwner>().currentRootStateName);
			Assert.Equal(3, boss.GetComponent<Health>().CurrentHealth);
			Assert.Equal(1, Copies(boss.HiveMindDissapearFX));
			Seconds(0.6f);
			Assert.True(boss.HasHiveMind());
			Assert.True(crown.activeSelf);
			Assert.False(boss.HiveMind.activeSelf);
			Assert.Equal(EAttackables.Boss, boss.Attackable.Type);
			Assert.Equal("Stun", boss.GetComponent<FSMOwner>().currentRootStateName);
			Assert.True(stunned.enabled);
			Seconds(1f);
			Assert.Equal(1f, boss.transform.position.y, 1);

			boss.GetComponent<FSMOwner>().SendEvent("Look");
			Seconds(1f);
			Assert.True(boss.transform.forward.x > 0.9f);
		}
	}
}
