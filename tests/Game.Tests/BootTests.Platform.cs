using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public partial class BootTests : TestScene
	{
		[Fact]
		public void BOOT_16_PcShowsItsOwnObjectsAndHidesTheCursor()
		{
			GameObject consolePrompt = new GameObject("ConsolePrompt");
			GameObject keyboardPrompt = new GameObject("KeyboardPrompt");
			keyboardPrompt.SetActive(false);

			GameObject holder = new GameObject("PlatformSetup");
			holder.SetActive(false);
			PlatformDependentSetEnabled setEnabled = holder.AddComponent<PlatformDependentSetEnabled>();
			SetInspectorField(setEnabled, "m_platform", PlatformDependentSetEnabled.EPlatform.PS4_And_XboxOne);
			SetInspectorField(setEnabled, "m_enabledOnPlatform", new[] { consolePrompt });
			SetInspectorField(setEnabled, "m_disabledOnPlatform", new[] { keyboardPrompt });
			holder.AddComponent<HideMouseCursor>();
			holder.SetActive(true);
			Frames(1);

			Assert.False(consolePrompt.activeSelf);
			Assert.True(keyboardPrompt.activeSelf);
			Assert.False(Cursor.visible);
		}

		static void SetInspectorField(object target, string name, object value)
		{
			target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
		}
	}
}
