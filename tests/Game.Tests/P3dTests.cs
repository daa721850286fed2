using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class P3dTests : TestScene
	{
		[Fact]
		public void P3D_01_JumpFromIdleRisesAtTheSpeedOfItsDesignedHeight()
		{
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);
			TestPlayer.StartMotion(logic, 8f, 10f);

			logic.JumpStatSets.L3DJump.HeightNoBoost = 2f;

			logic.StateLogic.SetState(logic.States.State3DJump);
			logic.StateLogic.FlushStateChange();

			Assert.Same(logic.States.State3DJump, logic.StateLogic.GetState());
			float gravity = Mathf.Abs(logic.Motion.MotionY.GetGravity());
			Assert.True(gravity > 0f);
			Assert.Equal(Mathf.Sqrt(2f * gravity * 2f) + Time.fixedDeltaTime * gravity * 0.5f, logic.VelocityCache.GetVelocityY(), 3);
		}
	}
}
