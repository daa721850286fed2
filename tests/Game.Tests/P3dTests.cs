using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class P3dTests : TestScene
	{
		[Fact]
		public void P3D_01_JumpFromIdleRisesAtTheSpeedOfItsDesignedHeight()
		{
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, false);
			logic.JumpStatSets.L3DJump.HeightNoBoost = 2f;

			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Jump, true);
			Frames(1);

			Assert.Same(logic.States.State3DJump, logic.StateLogic.GetState());
			float gravity = Mathf.Abs(logic.Motion.MotionY.GetGravity());
			Assert.True(gravity > 0f);
			Assert.Equal(Mathf.Sqrt(2f * gravity * 2f) + Time.fixedDeltaTime * gravity * 0.5f, logic.VelocityCache.GetVelocityY(), 3);
		}

		[Fact]
		public void P3D_02_TheHubPlayerTurnsOnTheSpotRunsWalksAtHalfStickAndFlipsAround()
		{
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, false);
			TestPlayer.StartMotion(logic, 8f, 10f);
			Animator animator = logic.MyPlayerXFModels.GetAnimatorCurrent();
			TestPlayer.Pad.SetAxisValue(0, 1f);
			Frames(5);
			Assert.Same(logic.States.State3DMotion, logic.StateLogic.GetState());
			Seconds(1.5f);
			Assert.Equal(90f, logic.transform.eulerAngles.y, 1);
			Assert.Equal(8f, logic.VelocityCache.GetVelocityX(), 2);
			Assert.Equal(8f, PlayerAnimationHash.Parameter3DMotionDefaultBTBlend.GetFloat(animator), 2);
			TestPlayer.Pad.SetAxisValue(0, 0.5f);
			Seconds(1.5f);
			Assert.InRange(logic.VelocityCache.GetVelocityX(), 3.5f, 5f);
			Assert.Equal(logic.VelocityCache.GetVelocityX(), PlayerAnimationHash.Parameter3DMotionDefaultBTBlend.GetFloat(animator), 2);
			TestPlayer.Pad.SetAxisValue(0, -1f);
			Seconds(1.5f);
			Assert.Same(logic.States.State3DMotion, logic.StateLogic.GetState());
			Assert.Equal(270f, logic.transform.eulerAngles.y, 1);
			Assert.Equal(-8f, logic.VelocityCache.GetVelocityX(), 2);
		}

	}
}
