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

		[Fact]
		public void P2D_09_CrouchBlendsToTheSmallCapsuleAndBackOnExit()
		{
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);
			TestPlayer.StartMotion(logic, 8f, 10f);
			logic.SpeedSets.Speed2DDefault = ScriptableObject.CreateInstance<SpeedSet>();
			CapsuleCollider capsule = logic.GetComponent<CapsuleCollider>();
			float standingHeight = capsule.height;
			CapsuleControllerConfig crouchConfig = ScriptableObject.CreateInstance<CapsuleControllerConfig>();
			crouchConfig.Height = 1f;
			crouchConfig.Center = new Vector3(0f, -0.5f, 0f);
			logic.States.State2DCrouch.CrouchConfig = crouchConfig;

			logic.StateLogic.SetState(logic.States.State2DCrouch);
			logic.StateLogic.FlushStateChange();
			Assert.Equal(PlayerMotion.InputCalculationModes.ModeNoInputCalculation, logic.Motion.GetInputCalculationMode());
			Seconds(0.1f);
			Assert.True(capsule.height < standingHeight && capsule.height > 1f);
			Seconds(0.2f);
			Assert.Equal(1f, capsule.height, 3);
			Assert.Equal(new Vector3(0f, -0.5f, 0f), capsule.center);

			logic.StateLogic.SetState(logic.States.State3DIdle);
			logic.StateLogic.FlushStateChange();
			Seconds(0.2f);
			Assert.Equal(standingHeight, capsule.height, 3);
			Assert.Equal(RigidbodyConstraints.None, logic.MyRigidbody.constraints & RigidbodyConstraints.FreezePositionZ);
		}
	}
}
