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
	}
}
