using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StatusEffectTests : TestScene
	{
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
	}
}
