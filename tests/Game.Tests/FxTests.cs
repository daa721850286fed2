using DG.Tweening;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class FxTests : TestScene
	{
		[Fact]
		public void FX_01_EasingAndTweenMaths()
		{
			for (ETweens ease = ETweens.Linear; ease <= ETweens.InOutBounce; ease++)
			{
				if (ease >= ETweens.InElastic && ease <= ETweens.InOutElastic)
					continue;
				TweenInterpolator interpolator = TweenInterpolator.CreateInterpolator(ease);
				Assert.True(interpolator.IsSuitableEaseType(ease) || ease == ETweens.Linear, ease.ToString());
				Assert.Equal(0f, interpolator.GetT(0f, 2f, ease), 4);
				Assert.Equal(1f, interpolator.GetT(2f, 2f, ease), 4);
			}
			Assert.Equal(0.25f, TweenInterpolator.CreateInterpolator(ETweens.InQuad).GetT(1f, 2f, ETweens.InQuad), 4);
			Assert.Equal(0.75f, TweenInterpolator.CreateInterpolator(ETweens.OutQuad).GetT(1f, 2f, ETweens.OutQuad), 4);
			Assert.Equal(ETweens.OutBounce, TweenInterpolator.CreateInterpolator(ETweens.InBounce).GetInvert(ETweens.InBounce));

			TweenCurve curve = new TweenCurve { TweenType = ETweens.AnimationCurve, AnimationCurve = AnimationCurve.Linear(0f, 1f, 1f, 0f) };
			Assert.Equal(0.75f, TweenInterpolator.CreateInterpolator(curve).GetT(0.5f, 2f, ETweens.AnimationCurve), 4);

			Assert.Equal(ETweens.OutBounce, ETweensUtilities.ConvertFromDOTweenEaseType(Ease.OutBounce));
			Assert.Equal(ETweens.AnimationCurve, ETweensUtilities.ConvertFromDOTweenEaseType(Ease.INTERNAL_Custom));
			Assert.Equal(ETweens.Unset, ETweensUtilities.ConvertFromDOTweenEaseType(Ease.OutBack));

			TweenParams blended = new TweenParams();
			TweenParams.Blend(new TweenParams { Ease = ETweens.InSine, Duration = 1f, StartDelay = 0f }, new TweenParams { Duration = 3f, StartDelay = 1f }, ref blended, 0.5f);
			Assert.Equal(ETweens.InSine, blended.Ease);
			Assert.Equal(2f, blended.Duration, 4);
			Assert.Equal(2.5f, blended.TotalDuration, 4);
		}

		[Fact]
		public void FX_02_ValueTweenLibrary()
		{
			TweenFloat tween = new TweenFloat(2f, 4f, new TweenParams { Mode = TweenMode.Once, Ease = ETweens.Linear, Duration = 1f, StartDelay = 0.5f });
			int started = 0;
			int finished = 0;
			tween.AddCallback(() => started++, TweenCallbackType.PostStartDelay);
			tween.AddCallback(() => finished++, TweenCallbackType.Finish);

			float value = 0f;
			for (int i = 0; i < 24; i++)
			{
				Engine.Tick(0.02f);
				value = tween.TweenValue();
			}
			Assert.Equal(2f, value);
			Assert.Equal(0, started);
			for (int i = 0; i < 26; i++)
			{
				Engine.Tick(0.02f);
				value = tween.TweenValue();
			}
			Assert.Equal(3f, value, 2);
			Assert.Equal(1, started);
			for (int i = 0; i < 30; i++)
			{
				Engine.Tick(0.02f);
				value = tween.TweenValue();
			}
			Assert.Equal(4f, value);
			Assert.Equal(1, finished);
			Assert.False(tween.IsTweening());

			TweenVector3 back = new TweenVector3(Vector3.zero, new Vector3(0f, 8f, 0f), new TweenParams { Mode = TweenMode.PingPong, Ease = ETweens.InQuad, Duration = 1f });
			Vector3 position = back.TweenValue(0.5f);
			Assert.Equal(2f, position.y, 3);
			back.TweenValue(0.5f);
			position = back.TweenValue(0.5f);
			Assert.Equal(6f, position.y, 3);
			Assert.True(back.IsTweening());
		}

		[Fact]
		public void FX_20_AnimatorUtilities()
		{
			Animator player = Add<Animator>("Player model");
			player.transform.localPosition = new Vector3(2f, 1f, 0f);
			player.Play("Run");
			Animator stand = Add<Animator>("Cutscene double");
			AnimationBlender blender = stand.gameObject.AddComponent<AnimationBlender>();
			stand.Play("Idle");
			Seconds(0.5f);
			Assert.False(blender.IsTransitioning());

			blender.MatchAnimatorInFixedTime(player, 0.25f, 0, true);
			Assert.True(blender.IsTransitioning());
			Assert.True(stand.IsInTransition(0));
			Frames(5);
			Assert.InRange(stand.transform.localPosition.x, 0.1f, 1.9f);

			Seconds(0.25f);
			Assert.False(blender.IsTransitioning());
			Assert.True(stand.GetCurrentAnimatorStateInfo(0).IsName("Run"));
			Assert.Equal(player.GetCurrentAnimatorStateInfo(0).normalizedTime, stand.GetCurrentAnimatorStateInfo(0).normalizedTime, 3);
			Assert.Equal(player.transform.localPosition, stand.transform.localPosition);
		}
	}
}
