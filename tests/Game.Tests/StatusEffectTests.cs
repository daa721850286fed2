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
		public void ABL_08_PlayerBounceOff_SendsTheHitPlayerIntoTheJumpBounceOffState()
		{
			GameObject world = new GameObject("WorldInfo");
			world.SetActive(false);
			world.AddComponent<WorldInfo>().IsScene2D = false;
			world.SetActive(true);
			AttackDataManager attackData = Add<AttackDataManager>("AttackDataManager");
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);
			logic.States.AddNext(logic.gameObject, "State3DJumpBounceOff", logic.States.State3DJumpBounceOff, PlayerAnimationHash.AnimatorState3DJumpBounceOff, StateFlagMask.Flags.Default);
			PlayerBounceOffData bounceOff = ScriptableObject.CreateInstance<PlayerBounceOffData>();
			attackData.DefaultAttackData.AttackedStatusEffectsData.Add(bounceOff);
			GameObject bumper = new GameObject("Bumper");
			bumper.transform.position = new Vector3(0f, -1f, 0f);
			bumper.AddComponent<BoxCollider>();
			bumper.AddComponent<Attacker>();
			bumper.AddComponent<JumpBounceOffSettings>();
			Attack attack = bumper.AddComponent<Attack>();
			Frames(1);

			AttackableCollider hit = logic.GetComponent<AttackableCollider>();
			hit.OnAttacked(new Attack.AttackHitInfo(attack, hit, 1));

			Assert.False(logic.MyStatusEffects.IsStatusEffectActive(StatusEffectType.Stun));
			Assert.Same(logic.States.State3DJumpBounceOff, logic.StateLogic.GetNewOrCurrentState());
		}
	}
}
