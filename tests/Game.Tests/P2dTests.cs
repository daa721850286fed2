using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class P2dTests : TestScene
	{
		[Fact]
		public void P2D_07_JumpInto2DLocksDepthAndRisesByTheLevelsJumpStats()
		{
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, true);
			JsonUtility.FromJsonOverwrite("{\"MaxSpeedBase\":6}", logic.SpeedSets.Speed2DDefault);
			logic.JumpStatSets.L2DJump.HeightNoBoost = 3f;
			logic.JumpStatSets.L2DJump.HorizontalBaseVelocity = 1.5f;

			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Jump, true);
			Frames(1);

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
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, true);
			CapsuleCollider capsule = logic.GetComponent<CapsuleCollider>();
			float standingHeight = capsule.height;
			CapsuleControllerConfig crouchConfig = ScriptableObject.CreateInstance<CapsuleControllerConfig>();
			crouchConfig.Height = 1f;
			crouchConfig.Center = new Vector3(0f, 0.5f, 0f);
			logic.States.State2DCrouch.CrouchConfig = crouchConfig;

			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Crouch, true);
			Frames(1);
			Assert.Same(logic.States.State2DCrouch, logic.StateLogic.GetState());
			Assert.Equal(PlayerMotion.InputCalculationModes.ModeNoInputCalculation, logic.Motion.GetInputCalculationMode());
			Seconds(0.1f);
			Assert.True(capsule.height < standingHeight && capsule.height > 1f);
			Seconds(0.2f);
			Assert.Equal(1f, capsule.height, 3);
			Assert.Equal(new Vector3(0f, 0.5f, 0f), capsule.center);

			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Crouch, false);
			Seconds(1f);
			Assert.NotSame(logic.States.State2DCrouch, logic.StateLogic.GetState());
			Assert.Equal(standingHeight, capsule.height, 2);
		}
	}
}
