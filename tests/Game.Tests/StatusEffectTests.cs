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
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);
			logic.States.AddNext(logic.gameObject, "State3DKnockback", logic.States.State3DKnockback, PlayerAnimationHash.AnimatorState3DKnockback, StateFlagMask.Flags.Default);
			PlayerKnockbackData knockback = ScriptableObject.CreateInstance<PlayerKnockbackData>();
			knockback.StatusEffectType = StatusEffectType.Knockback;
			knockback.Duration = 0.1f;
			knockback.VelocityYAddition = 4f;
			attackData.DefaultAttackData.AttackedStatusEffectsData.Add(knockback);
			GameObject spikes = new GameObject("Spikes");
			spikes.transform.position = new Vector3(0f, 0f, -2f);
			spikes.AddComponent<BoxCollider>();
			spikes.AddComponent<Attacker>();
			Attack attack = spikes.AddComponent<Attack>();
			Frames(1);

			AttackableCollider hit = logic.GetComponent<AttackableCollider>();
			hit.OnAttacked(new Attack.AttackHitInfo(attack, hit, 1));

			Assert.True(logic.MyStatusEffects.IsStatusEffectActive(StatusEffectType.Knockback));
			Assert.Same(logic.States.State3DKnockback, logic.StateLogic.GetNewOrCurrentState());
			Frames(1);
			Vector3 velocity = logic.VelocityCache.GetVelocity();
			Assert.Equal(knockback.Strength, velocity.z, 3);
			Assert.Equal(4f, velocity.y, 3);
			Seconds(0.2f);
			Assert.False(logic.MyStatusEffects.IsStatusEffectActive(StatusEffectType.Knockback));
		}

		[Fact]
		public void ABL_08_PlayerStun_PutsThePlayerInTheFallStunState()
		{
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);
			logic.States.AddNext(logic.gameObject, "State3DFallStun", logic.States.State3DFallStun, PlayerAnimationHash.AnimatorState3DFallStun, StateFlagMask.Flags.Default);
			PlayerStunData stun = ScriptableObject.CreateInstance<PlayerStunData>();

			Assert.True(logic.MyStatusEffects.ApplyStatusEffect(stun));

			Assert.Same(logic.States.State3DIdle, logic.StateLogic.GetState());
			Assert.Same(logic.States.State3DFallStun, logic.StateLogic.GetNewOrCurrentState());
			Assert.False(logic.MyStatusEffects.IsStatusEffectActive(StatusEffectType.Stun));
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
			logic.AerialTracker.MyStart(logic.Ground, logic.MyObjectEventDispatcher);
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
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);
			TestPlayer.StartMotion(logic, 8f, 10f);
			logic.Motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.ModeUseXZInputOverride);
			logic.Motion.SetIdleInputXZOverride(Vector3.right);
			PlayerApplyAccelerationScalarData scalar = ScriptableObject.CreateInstance<PlayerApplyAccelerationScalarData>();
			scalar.ScalarOverTimeCurve = AnimationCurve.Constant(0f, 1f, 0.5f);
			scalar.Duration = 0.5f;

			Assert.True(logic.MyStatusEffects.ApplyStatusEffect(scalar));
			Frames(2);
			logic.Motion.MyFixedUpdate();

			Assert.Equal(10f * 0.5f * Time.deltaTime, logic.VelocityCache.GetVelocityX(), 4);
			Seconds(0.6f);
			Assert.False(logic.MyStatusEffects.IsStatusEffectActive(StatusEffectType.AccelerationScalar));
			logic.VelocityCache.ResetVelocity();
			logic.Motion.ModeLerping.VelocityCurrent = Vector3.zero;
			logic.Motion.MyFixedUpdate();
			Assert.Equal(10f * Time.deltaTime, logic.VelocityCache.GetVelocityX(), 4);
		}

		[Fact]
		public void ABL_08_PlayerBoost_RaisesThe2DMaxSpeedUntilThePlayerTurnsAround()
		{
			Add<WorldInfo>("WorldInfo").IsScene2D = true;
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);
			TestPlayer.StartMotion(logic, 8f, 10f);
			logic.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
			logic.Motion.ModeLerping.VelocityCurrent = new Vector3(12f, 0f, 0f);
			PlayerBoostData boost = ScriptableObject.CreateInstance<PlayerBoostData>();
			boost.BoostCurve = AnimationCurve.Constant(0f, 1f, 3f);

			Assert.True(logic.MyStatusEffects.ApplyStatusEffect(boost, true));
			Frames(2);

			Assert.True(logic.MyStatusEffects.IsStatusEffectActive(StatusEffectType.Boost));
			Assert.Equal(11f, logic.Motion.GetCurrentMaxSpeedIncorporatingAnyBoost(), 4);
			logic.transform.rotation = Quaternion.Euler(0f, 270f, 0f);
			Frames(2);
			logic.Motion.MyFixedUpdate();
			Frames(1);
			Assert.False(logic.MyStatusEffects.IsStatusEffectActive(StatusEffectType.Boost));
			Assert.Equal(8f, logic.Motion.GetCurrentMaxSpeedIncorporatingAnyBoost(), 4);
		}
	}
}
