using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	public partial class BootTests : TestScene
	{
		[Fact]
		public void BOOT_13_KeyboardAndJoystickBindToPlayers()
		{
			GenericPlayerBindings bindings = new GenericPlayerBindings();
			bindings.Initialize();
			Assert.Equal(PlayerType.Max, bindings.GetKeyboardBinding());

			Assert.True(bindings.BindKeyboard(PlayerType.MainPlayer));
			Assert.True(bindings.BindJoystick(PlayerType.AnyInput, 2));
			Assert.False(bindings.BindJoystick(PlayerType.MainPlayer, 3));

			Assert.Equal(PlayerType.MainPlayer, bindings.GetKeyboardBinding());
			Assert.True(bindings.IsBoundToKeyboard(PlayerType.MainPlayer));
			Assert.False(bindings.IsBoundToJoystick(PlayerType.MainPlayer));
			Assert.Equal(new List<PlayerType> { PlayerType.AnyInput }, bindings.GetBoundPlayers(2));
			Assert.Empty(bindings.GetBoundPlayers(3));

			bindings.ClearBinding(PlayerType.MainPlayer);
			Assert.False(bindings.IsBound(PlayerType.MainPlayer));
			Assert.True(bindings.BindJoystick(PlayerType.MainPlayer, 3));
			Assert.Equal(new List<PlayerType> { PlayerType.MainPlayer }, bindings.GetBoundPlayers(3));
		}

		[Fact]
		public void BOOT_13_NoPlayerTypeIsNeverBound()
		{
			GenericPlayerBindings bindings = new GenericPlayerBindings();
			bindings.Initialize();

			Assert.False(bindings.BindKeyboard(PlayerType.Max));
			Assert.False(bindings.BindJoystick(PlayerType.Max, 0));
			Assert.False(bindings.IsBound(PlayerType.Max));
			Assert.Empty(bindings.GetBoundPlayers(-1));
		}
	}
}
