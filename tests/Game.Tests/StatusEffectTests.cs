using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StatusEffectTests : TestScene
	{
		[Fact]
		public void ABL_07_PlayerKnockback_PushesTheHitPlayerAwayFromTheAttack()
		{
			AttackDataManager attackData = Add<AttackDataManager>("AttackDataManager");
			attackData.DefaultAttackData.Damage = 0;
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);
			Add<BoxCollider>("Floor").center = new Vector3(0f, -0.5f, 0f);
			TestPlayer.StartLevel(logic, false);
			PlayerKnockbackData knockback = ScriptableObject.CreateInstance<PlayerKnockbackData>();
			knockback.StatusEffectType = StatusEffectType.Knockback;
			knockback.Duration = 0.1f;
			knockback.VelocityYAddition = 4f;
			attackData.DefaultAttackData.AttackedStatusEffectsData.Add(knockback);
			Attack attack = AttackAt("Spikes", new Vector3(0f, 0f, -2f));
			Frames(1);

			AttackableCollider hit = logic.GetComponent<AttackableCollider>();
			attack.PerformAttack(hit);

			Assert.True(logic.MyStatusEffects.IsStatusEffectActive(StatusEffectType.Knockback));
			Assert.Same(logic.States.State3DKnockback, logic.StateLogic.GetNewOrCurrentState());
			Frames(1);
			Vector3 velocity = logic.VelocityCache.GetVelocity();
			Assert.Equal(knockback.Strength, velocity.z, 3);
			Assert.Equal(4f, velocity.y, 0);
			Seconds(0.2f);
			Assert.False(logic.MyStatusEffects.IsStatusEffectActive(StatusEffectType.Knockback));
		}

		[Fact]
		public void ABL_08_PlayerStun_PutsThePlayerInTheFallStunState()
		{
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);
			Add<BoxCollider>("Floor").center = new Vector3(0f, -0.5f, 0f);
			TestPlayer.StartLevel(logic, false);
			PlayerStunData stun = ScriptableObject.CreateInstance<PlayerStunData>();
			stun.Duration = 0.5f;

			Assert.True(logic.MyStatusEffects.ApplyStatusEffect(stun));

			Assert.Same(logic.States.State3DIdle, logic.StateLogic.GetState());
			Assert.Same(logic.States.State3DFallStun, logic.StateLogic.GetNewOrCurrentState());
			Assert.True(logic.MyStatusEffects.IsStatusEffectActive(StatusEffectType.Stun));
			Seconds(0.3f);
			Assert.Same(logic.States.State3DFallStun, logic.StateLogic.GetState());
			Seconds(0.4f);
			Assert.NotSame(logic.States.State3DFallStun, logic.StateLogic.GetState());
		}

		[Fact]
		public void ABL_08_ResetToStartStateStatusEffect_PutsTheOwnerBackAtItsStartState()
		{
			GameObject enemy = new GameObject("Enemy");
			enemy.transform.position = new Vector3(1f, 0f, 0f);
			enemy.AddComponent<GameObjectDataCache>();
			enemy.AddComponent<ObjectStateCacheStart>();
			StatusEffects statusEffects = enemy.AddComponent<StatusEffects>();
			ResetToStartStateStatusEffectData reset = ScriptableObject.CreateInstance<ResetToStartStateStatusEffectData>();
			Frames(1);
			enemy.transform.position = new Vector3(5f, 2f, 0f);

			Assert.True(statusEffects.ApplyStatusEffect(reset));

			Assert.Equal(new Vector3(1f, 0f, 0f), enemy.transform.position);
			Assert.True(enemy.activeSelf);
			Assert.False(statusEffects.IsStatusEffectActive(StatusEffectType.ResetToStartState));
		}

		[Fact]
		public void ABL_08_PlayerOverrideInAirLerpSet_OverridesTheLerpSetUntilThePlayerLands()
		{
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);
			PlayerLerpSet inAir = ScriptableObject.CreateInstance<PlayerLerpSet>();
			PlayerLerpSet slippery = ScriptableObject.CreateInstance<PlayerLerpSet>();
			logic.LerpSets.Push(inAir);
			PlayerOverrideInAirLerpSetData overrideData = ScriptableObject.CreateInstance<PlayerOverrideInAirLerpSetData>();
			overrideData.Original = inAir;
			overrideData.Override = slippery;

			Assert.True(logic.MyStatusEffects.ApplyStatusEffect(overrideData));
			Frames(2);

			Assert.Same(slippery, logic.LerpSets.GetCurrentLerpSet());
			Assert.True(logic.MyStatusEffects.IsStatusEffectActive(StatusEffectType.AccelerationScalar));
			logic.MyObjectEventDispatcher.Dispatch(new EnterGroundedEvent());
			Frames(1);
			Assert.Same(inAir, logic.LerpSets.GetCurrentLerpSet());
			Assert.False(logic.MyStatusEffects.IsStatusEffectActive(StatusEffectType.AccelerationScalar));
		}

		[Fact]
		public void ABL_08_PlayerApplyAccelerationScalar_ScalesThePlayersAccelerationForItsDuration()
		{
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, false);
			PlayerApplyAccelerationScalarData scalar = ScriptableObject.CreateInstance<PlayerApplyAccelerationScalarData>();
			scalar.ScalarOverTimeCurve = AnimationCurve.Constant(0f, 1f, 0.5f);
			scalar.Duration = 0.5f;

			Assert.True(logic.MyStatusEffects.ApplyStatusEffect(scalar));
			TestPlayer.Pad.SetAxisValue(0, 1f);
			Seconds(0.2f);
			float scaled = logic.VelocityCache.GetVelocityX();
			Seconds(0.4f);
			Assert.False(logic.MyStatusEffects.IsStatusEffectActive(StatusEffectType.AccelerationScalar));
			TestPlayer.Pad.SetAxisValue(0, 0f);
			Seconds(1f);
			Assert.Equal(0f, logic.VelocityCache.GetVelocityX(), 3);
			TestPlayer.Pad.SetAxisValue(0, 1f);
			Seconds(0.2f);
			Assert.True(scaled > 0f);
			Assert.Equal(2f * scaled, logic.VelocityCache.GetVelocityX(), 1);
		}

		[Fact]
		public void ABL_08_PlayerBoost_RaisesThe2DMaxSpeedUntilThePlayerTurnsAround()
		{
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, true);
			JsonUtility.FromJsonOverwrite("{\"MaxSpeedBase\":12}", logic.SpeedSets.Speed2DDefault);
			TestPlayer.Pad.SetAxisValue(0, 1f);
			Seconds(2f);
			JsonUtility.FromJsonOverwrite("{\"MaxSpeedBase\":8}", logic.SpeedSets.Speed2DDefault);
			PlayerBoostData boost = ScriptableObject.CreateInstance<PlayerBoostData>();
			boost.BoostCurve = AnimationCurve.Constant(0f, 1f, 3f);

			Assert.True(logic.MyStatusEffects.ApplyStatusEffect(boost, true));
			Frames(2);
			Assert.True(logic.MyStatusEffects.IsStatusEffectActive(StatusEffectType.Boost));
			Assert.Equal(11f, logic.Motion.GetCurrentMaxSpeedIncorporatingAnyBoost(), 4);

			TestPlayer.Pad.SetAxisValue(0, 0f);
			logic.MyPlayerAsk.ForcePosition(logic.transform.position, 270f);
			Frames(3);
			Assert.False(logic.MyStatusEffects.IsStatusEffectActive(StatusEffectType.Boost));
			Assert.Equal(8f, logic.Motion.GetCurrentMaxSpeedIncorporatingAnyBoost(), 4);
		}

		[Fact]
		public void ABL_08_PlayerBounceOff_SendsTheHitPlayerIntoTheJumpBounceOffState()
		{
			GameObject world = new GameObject("WorldInfo");
			world.SetActive(false);
			world.AddComponent<WorldInfo>().IsScene2D = false;
			world.SetActive(true);
			AttackDataManager attackData = Add<AttackDataManager>("AttackDataManager");
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);
			PlayerBounceOffData bounceOff = ScriptableObject.CreateInstance<PlayerBounceOffData>();
			attackData.DefaultAttackData.AttackedStatusEffectsData.Add(bounceOff);
			Attack attack = AttackAt("Bumper", new Vector3(0f, -1f, 0f));
			attack.gameObject.AddComponent<JumpBounceOffSettings>();
			Frames(1);

			AttackableCollider hit = logic.GetComponent<AttackableCollider>();
			attack.PerformAttack(hit);

			Assert.False(logic.MyStatusEffects.IsStatusEffectActive(StatusEffectType.Stun));
			Assert.Same(logic.States.State3DJumpBounceOff, logic.StateLogic.GetNewOrCurrentState());
		}

		[Fact]
		public void ABL_08_PlayerDropQuills_DropsABurstOfOverworldQuills()
		{
			GameObject world = new GameObject("WorldInfo");
			world.SetActive(false);
			world.AddComponent<WorldInfo>().IsScene2D = false;
			world.SetActive(true);
			SavegameManager saves = AddSavegameManager();
			saves.NewGame(0);
			saves.CollectOverworldQuills(10);
			Add<GameObjectPooler>("Pooler");
			PlayerLogic logic = TestPlayer.Build(new Vector3(5f, 0f, 0f));
			QuillDropper dropper = logic.GetComponent<QuillDropper>();
			dropper.Offset = Vector3.up;
			dropper.DropPrefab2D = QuillBurstPrefab("QuillBurst2D");
			dropper.DropPrefabOW = QuillBurstPrefab("QuillBurstOW");
			PlayerDropQuillsData dropQuills = ScriptableObject.CreateInstance<PlayerDropQuillsData>();
			dropQuills.StatusEffectType = StatusEffectType.Stun;
			dropQuills.QuillsDroppedMin = 3;
			dropQuills.QuillsDroppedMax = 3;
			Frames(1);

			Assert.True(logic.MyStatusEffects.ApplyStatusEffect(dropQuills));

			Assert.Equal(7, saves.GetAllQuillCount());
			RewardBurstController burst = Object.FindObjectOfType<RewardBurstController>();
			Assert.NotSame(dropper.DropPrefabOW, burst.gameObject);
			Assert.Equal("QuillBurstOW", burst.name.Replace("(Clone)", ""));
			Assert.True(burst.gameObject.activeSelf);
			Assert.Equal(3, burst.RewardCount);
			Assert.Equal(0f, Vector3.Distance(new Vector3(5f, 1f, 0f), burst.transform.position), 2);
			Assert.False(logic.MyStatusEffects.IsStatusEffectActive(StatusEffectType.Stun));
		}

		[Fact]
		public void ABL_07_EnemyKnockback_PushesTheHitEnemyAwayFromTheAttack()
		{
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			AttackDataManager attackData = Add<AttackDataManager>("AttackDataManager");
			EnemyKnockbackData knockback = ScriptableObject.CreateInstance<EnemyKnockbackData>();
			knockback.StatusEffectType = StatusEffectType.Knockback;
			knockback.Duration = 0.1f;
			attackData.DefaultAttackData.AttackedStatusEffectsData.Add(knockback);
			GameObject enemy = new GameObject("Enemy");
			enemy.SetActive(false);
			Rigidbody body = enemy.AddComponent<Rigidbody>();
			body.useGravity = false;
			enemy.AddComponent<RigidbodyMover>();
			enemy.AddComponent<ObjectEventDispatcher>();
			enemy.AddComponent<Health>();
			enemy.AddComponent<HealthArmour>();
			enemy.AddComponent<StatusEffects>();
			enemy.AddComponent<Attackable>().Type = EAttackables.Enemy;
			enemy.AddComponent<SphereCollider>();
			enemy.AddComponent<AttackableCollider>();
			GameObject main = new GameObject("EnemyMain");
			main.transform.SetParent(enemy.transform, false);
			GameObject model = new GameObject("Model");
			model.transform.SetParent(main.transform, false);
			model.AddComponent<Animator>();
			model.AddComponent<ModelHookLookup>();
			EnemyController controller = enemy.AddComponent<EnemyController>();
			controller.EnemyMain = main;
			controller.Colliders = new System.Collections.Generic.List<Collider>();
			controller.DeactivateOnDeath = new System.Collections.Generic.List<GameObject>();
			enemy.SetActive(true);
			Attack attack = AttackAt("TailSpin", new Vector3(-2f, 0f, 0f));
			Frames(1);

			AttackableCollider hit = enemy.GetComponent<AttackableCollider>();
			attack.PerformAttack(hit);
			Assert.True(enemy.GetComponent<StatusEffects>().IsStatusEffectActive(StatusEffectType.Knockback));
			Frames(2);

			Assert.Equal(knockback.Strength, body.velocity.x, 3);
			Assert.True(enemy.transform.position.x > 0f);
			Seconds(0.2f);
			Assert.False(enemy.GetComponent<StatusEffects>().IsStatusEffectActive(StatusEffectType.Knockback));
		}

		[Fact]
		public void ABL_08_Luminous_LightsThePlayersLuminousEffectWhileActive()
		{
			Add<GameObjectPooler>("Pooler");
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);
			GameObject glow = new GameObject("LuminousGlow");
			glow.SetActive(false);
			glow.AddComponent<PoolableGameObject>();
			logic.PlayerFX.LuminousEffect = glow;
			logic.PlayerFX.LuminousTransform = logic.transform.Find("Model");
			Luminous luminous = new Luminous(ScriptableObject.CreateInstance<StatusEffectData>());

			Assert.True(luminous.Activate(logic.MyStatusEffects, null));

			PoolableGameObject instance = logic.PlayerFX.LuminousTransform.GetComponentInChildren<PoolableGameObject>();
			Assert.NotNull(instance);
			Assert.NotSame(glow, instance.gameObject);
			Assert.True(instance.gameObject.activeSelf);
			Assert.True(luminous.Deactivate());
			Assert.False(instance.gameObject.activeSelf);
		}

		static GameObject QuillBurstPrefab(string name)
		{
			GameObject prefab = new GameObject(name);
			prefab.SetActive(false);
			prefab.AddComponent<PoolableGameObject>();
			prefab.AddComponent<RewardBurstController>().Reward = ScriptableObject.CreateInstance<Reward>();
			return prefab;
		}

		static SavegameManager AddSavegameManager()
		{
			return TestSaves.Manager();
		}

	}
}
