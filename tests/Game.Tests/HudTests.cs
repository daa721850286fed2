using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class HudTests : TestScene
	{
		[Fact]
		public void HUD_02_ScreenFadeToBlack()
		{
			GameObject hud = new GameObject("HUD silhouette");
			hud.SetActive(false);
			Canvas canvas = hud.AddComponent<Canvas>();
			UIViewController silhouette = UiTests.View("Silhouette", hud.transform);
			silhouette.gameObject.SetActive(true);
			HudSilhouetteController fade = hud.AddComponent<HudSilhouetteController>();
			fade.Canvas = canvas;
			hud.SetActive(true);
			Frames(3);
			Assert.False(canvas.enabled);
			Assert.True(fade.IsFadeIn);

			List<string> heard = new List<string>();
			EventDispatcher<FadeOutStart>.EventCallback outStart = e => heard.Add("FadeOutStart");
			EventDispatcher<FadeOutEnd>.EventCallback outEnd = e => heard.Add("FadeOutEnd");
			EventDispatcher<FadeInStart>.EventCallback inStart = e => heard.Add("FadeInStart");
			EventDispatcher<FadeInEnd>.EventCallback inEnd = e => heard.Add("FadeInEnd");
			EventDispatcher<FadeOutStart>.Subscribe(outStart);
			EventDispatcher<FadeOutEnd>.Subscribe(outEnd);
			EventDispatcher<FadeInStart>.Subscribe(inStart);
			EventDispatcher<FadeInEnd>.Subscribe(inEnd);

			bool pausedDuringFade = false;
			bool blackWhenActed = false;
			fade.DoActionBehindScreenFade(() =>
			{
				heard.Add("Action");
				blackWhenActed = fade.IsFadeOut && canvas.enabled;
			});
			Frames(1);
			pausedDuringFade = Singleton<PauseController>.instance.IsPaused;
			Assert.True(fade.IsAnimating);
			Seconds(1.5f);

			EventDispatcher<FadeOutStart>.Unsubscribe(outStart);
			EventDispatcher<FadeOutEnd>.Unsubscribe(outEnd);
			EventDispatcher<FadeInStart>.Unsubscribe(inStart);
			EventDispatcher<FadeInEnd>.Unsubscribe(inEnd);
			Assert.True(pausedDuringFade);
			Assert.False(Singleton<PauseController>.instance.IsPaused);
			Assert.True(blackWhenActed);
			Assert.Equal(new[] { "FadeOutStart", "FadeOutEnd", "Action", "FadeInStart", "FadeInEnd" }, heard);
			Assert.False(canvas.enabled);
			Assert.True(fade.IsFadeIn);
		}
	}
}
