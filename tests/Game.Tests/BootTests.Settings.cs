using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public partial class BootTests : TestScene
	{
		[Fact]
		public void BOOT_17_SettingsApplyAndShadowsRestore()
		{
			ApplicationSettings settings = Add<ApplicationSettings>("ApplicationSettings");
			Frames(1);
			ShadowQuality shadows = QualitySettings.shadows;
			float distance = QualitySettings.shadowDistance;
			int cascades = QualitySettings.shadowCascades;
			int lights = QualitySettings.pixelLightCount;
			ScreenResolutionChangedEvent changed = null;
			EventDispatcher<ScreenResolutionChangedEvent>.EventCallback onChanged = e => changed = e;
			EventDispatcher<ScreenResolutionChangedEvent>.Subscribe(onChanged);

			settings.SetVSyncCount(0);
			settings.SetTargetFPS(30);
			settings.SetResolution(1280, 720, false);
			settings.SetShadows(ShadowQuality.Disable);
			settings.SetShadowDistance(5f);
			settings.SetShadowCascades(1);
			settings.SetPixelLightCount(0);
			EventDispatcher<ScreenResolutionChangedEvent>.Unsubscribe(onChanged);

			Assert.Equal(0, QualitySettings.vSyncCount);
			Assert.Equal(30, Application.targetFrameRate);
			Assert.Equal(1280, Screen.width);
			Assert.False(Screen.fullScreen);
			Assert.Equal(720, changed.mNewHeight);
			Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);

			settings.RestoreOriginalShadows();
			settings.RestoreOriginalPixelLightCount();

			Assert.Equal(shadows, QualitySettings.shadows);
			Assert.Equal(distance, QualitySettings.shadowDistance);
			Assert.Equal(cascades, QualitySettings.shadowCascades);
			Assert.Equal(lights, QualitySettings.pixelLightCount);
		}
	}
}
