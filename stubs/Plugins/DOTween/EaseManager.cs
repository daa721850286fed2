// Replacement of DOTween: EaseManager, the ease functions evaluated for a time within a duration.
using System;

namespace DG.Tweening.Core.Easing
{
	public static class EaseManager
	{
		const float kPiOver2 = (float)(Math.PI * 0.5);
		const float kTwoPi = (float)(Math.PI * 2.0);

		public static float Evaluate(Ease easeType, float time, float duration, float overshootOrAmplitude = 1.70158f, float period = 0f)
		{
			if (duration <= 0f)
				return 1f;
			float t = Math.Max(0f, Math.Min(1f, time / duration));
			float s = overshootOrAmplitude;
			switch (easeType)
			{
				case Ease.Linear:
					return t;
				case Ease.InSine:
					return 1f - (float)Math.Cos(t * kPiOver2);
				case Ease.OutSine:
					return (float)Math.Sin(t * kPiOver2);
				case Ease.InOutSine:
					return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
				case Ease.InQuad:
					return t * t;
				case Ease.OutQuad:
					return -t * (t - 2f);
				case Ease.InOutQuad:
					return t < 0.5f ? 2f * t * t : -2f * t * t + 4f * t - 1f;
				case Ease.InCubic:
					return t * t * t;
				case Ease.OutCubic:
					return Pow(t - 1f, 3) + 1f;
				case Ease.InOutCubic:
					return t < 0.5f ? 4f * t * t * t : Pow(2f * t - 2f, 3) * 0.5f + 1f;
				case Ease.InQuart:
					return Pow(t, 4);
				case Ease.OutQuart:
					return 1f - Pow(t - 1f, 4);
				case Ease.InOutQuart:
					return t < 0.5f ? 8f * Pow(t, 4) : 1f - Pow(2f * t - 2f, 4) * 0.5f;
				case Ease.InQuint:
					return Pow(t, 5);
				case Ease.OutQuint:
					return Pow(t - 1f, 5) + 1f;
				case Ease.InOutQuint:
					return t < 0.5f ? 16f * Pow(t, 5) : Pow(2f * t - 2f, 5) * 0.5f + 1f;
				case Ease.InExpo:
					return t == 0f ? 0f : (float)Math.Pow(2.0, 10.0 * (t - 1.0));
				case Ease.OutExpo:
					return t == 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * t);
				case Ease.InOutExpo:
					if (t == 0f || t == 1f)
						return t;
					return t < 0.5f ? 0.5f * (float)Math.Pow(2.0, 20.0 * t - 10.0) : 1f - 0.5f * (float)Math.Pow(2.0, -20.0 * t + 10.0);
				case Ease.InCirc:
					return 1f - (float)Math.Sqrt(1f - t * t);
				case Ease.OutCirc:
					return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
				case Ease.InOutCirc:
					return t < 0.5f ? 0.5f * (1f - (float)Math.Sqrt(1f - 4f * t * t)) : 0.5f * ((float)Math.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f);
				case Ease.InElastic:
					return Elastic(t, s, period, 0.3f);
				case Ease.OutElastic:
					return 1f - Elastic(1f - t, s, period, 0.3f);
				case Ease.InOutElastic:
					return t < 0.5f ? 0.5f * Elastic(2f * t, s, period, 0.45f) : 1f - 0.5f * Elastic(2f - 2f * t, s, period, 0.45f);
				case Ease.InBack:
					return t * t * ((s + 1f) * t - s);
				case Ease.OutBack:
					t -= 1f;
					return t * t * ((s + 1f) * t + s) + 1f;
				case Ease.InOutBack:
					s *= 1.525f;
					if (t < 0.5f)
					{
						t *= 2f;
						return 0.5f * (t * t * ((s + 1f) * t - s));
					}
					t = 2f * t - 2f;
					return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
				case Ease.InBounce:
					return 1f - Bounce(1f - t);
				case Ease.OutBounce:
					return Bounce(t);
				case Ease.InOutBounce:
					return t < 0.5f ? 0.5f * (1f - Bounce(1f - 2f * t)) : 0.5f * Bounce(2f * t - 1f) + 0.5f;
				case Ease.Flash:
				case Ease.InFlash:
				case Ease.OutFlash:
				case Ease.InOutFlash:
					return Flash(easeType, time, duration, overshootOrAmplitude, period);
				case Ease.INTERNAL_Zero:
					return 1f;
				default:
					return -t * (t - 2f);
			}
		}

		static float Pow(float value, int power)
		{
			float result = 1f;
			for (int i = 0; i < power; i++)
				result *= value;
			return result;
		}

		static float Elastic(float t, float amplitude, float period, float defaultPeriod)
		{
			if (t <= 0f)
				return 0f;
			if (t >= 1f)
				return 1f;
			float p = period > 0f ? period : defaultPeriod;
			float a = Math.Max(1f, amplitude == 1.70158f ? 1f : amplitude);
			float shift = p / kTwoPi * (float)Math.Asin(1f / a);
			t -= 1f;
			return -(a * (float)Math.Pow(2.0, 10.0 * t) * (float)Math.Sin((t - shift) * kTwoPi / p));
		}

		static float Bounce(float t)
		{
			if (t < 1f / 2.75f)
				return 7.5625f * t * t;
			if (t < 2f / 2.75f)
			{
				t -= 1.5f / 2.75f;
				return 7.5625f * t * t + 0.75f;
			}
			if (t < 2.5f / 2.75f)
			{
				t -= 2.25f / 2.75f;
				return 7.5625f * t * t + 0.9375f;
			}
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}

		static float Flash(Ease easeType, float time, float duration, float flashes, float period)
		{
			int count = Math.Max(1, (int)Math.Ceiling(flashes));
			float segment = duration / count;
			int index = Math.Min(count - 1, (int)(time / segment));
			float local = (time - segment * index) / segment;
			bool rising = index % 2 == 0;
			float wave = rising ? local : 1f - local;
			float t = Math.Max(0f, Math.Min(1f, time / duration));
			float envelope;
			switch (easeType)
			{
				case Ease.InFlash:
					envelope = t;
					break;
				case Ease.OutFlash:
					envelope = 1f - t;
					break;
				case Ease.InOutFlash:
					envelope = t < 0.5f ? 2f * t : 2f - 2f * t;
					break;
				default:
					envelope = 1f;
					break;
			}
			float decay = period == 0f ? 1f : (float)Math.Pow(1f - t, Math.Abs(period));
			return t + (wave - t) * envelope * decay;
		}
	}
}
