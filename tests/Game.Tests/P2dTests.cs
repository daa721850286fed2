using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class P2dTests : TestScene
	{
		[Fact]
		public void P2D_07_JumpInto2DLocksDepthAndRisesByTheLevelsJumpStats()
		{
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);
			TestPlayer.StartMotion(logic, 8f, 10f);
			logic.SpeedSets.Speed2DDefault = ScriptableObject.CreateInstance<SpeedSet>();
			logic.SpeedSets.Speed2DDefault.AddMaxSpeedModifier(6f);
			TestPlayer.StartJump(logic);
			logic.States.AddNext(logic.gameObject, "State2DJump", logic.States.State2DJump, PlayerAnimationHash.AnimatorState2DJumpDefault, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.EnterIdleWithCurrentAnimation | StateFlagMask.Flags.HasHorizontalControl | StateFlagMask.Flags.CanTwirlJump);
			logic.JumpStatSets.L2DJump.HeightNoBoost = 3f;
			logic.JumpStatSets.L2DJump.HorizontalBaseVelocity = 1.5f;

			logic.StateLogic.SetState(logic.States.State2DJump);
			logic.StateLogic.FlushStateChange();

			Assert.Same(logic.States.State2DJump, logic.StateLogic.GetState());
			Assert.True((logic.MyRigidbody.constraints & RigidbodyConstraints.FreezePositionZ) != 0);
			Assert.True(logic.MyPlayerAttacker.IsAttackActive(AttackTypes.SharpHead));
			float gravity = Mathf.Abs(logic.Motion.MotionY.GetGravity());
			Assert.Equal(Mathf.Sqrt(2f * gravity * 3f) + Time.fixedDeltaTime * gravity * 0.5f, logic.VelocityCache.GetVelocityY(), 3);
			Assert.Equal(1.5f, logic.VelocityCache.GetVelocityX(), 3);
			Assert.Equal(6f, logic.Motion.GetCurrentMaxSpeedIncorporatingAnyBoost(), 3);
		}
	}
}
