// Stand-in of the Unity engine: Gradient with its colour and alpha keys, evaluated for real.
using System;

namespace UnityEngine
{
	public enum GradientMode { Blend = 0, Fixed = 1 }

	[Serializable]
	public struct GradientColorKey
	{
		public Color color;
		public float time;

		public GradientColorKey(Color col, float time)
		{
			color = col;
			this.time = time;
		}
	}

	[Serializable]
	public struct GradientAlphaKey
	{
		public float alpha;
		public float time;

		public GradientAlphaKey(float alpha, float time)
		{
			this.alpha = alpha;
			this.time = time;
		}
	}

	[Serializable]
	public class Gradient : IEquatable<Gradient>
	{
		GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

		public GradientMode mode { get; set; }

		public Color Evaluate(float time)
		{
			time = Mathf.Clamp01(time);
			Color c = EvaluateColor(time);
			c.a = EvaluateAlpha(time);
			return c;
		}

		Color EvaluateColor(float time)
		{
			if (m_ColorKeys.Length == 0)
				return Color.white;
			if (time <= m_ColorKeys[0].time)
				return m_ColorKeys[0].color;
			for (int i = 1; i < m_ColorKeys.Length; i++)
			{
				GradientColorKey b = m_ColorKeys[i];
				if (time <= b.time)
				{
					if (mode == GradientMode.Fixed)
						return b.color;
					GradientColorKey a = m_ColorKeys[i - 1];
					float span = b.time - a.time;
					return Color.Lerp(a.color, b.color, span <= 0f ? 1f : (time - a.time) / span);
				}
			}
			return m_ColorKeys[m_ColorKeys.Length - 1].color;
		}

		float EvaluateAlpha(float time)
		{
			if (m_AlphaKeys.Length == 0)
				return 1f;
			if (time <= m_AlphaKeys[0].time)
				return m_AlphaKeys[0].alpha;
			for (int i = 1; i < m_AlphaKeys.Length; i++)
			{
				GradientAlphaKey b = m_AlphaKeys[i];
				if (time <= b.time)
				{
					if (mode == GradientMode.Fixed)
						return b.alpha;
					GradientAlphaKey a = m_AlphaKeys[i - 1];
					float span = b.time - a.time;
					return Mathf.Lerp(a.alpha, b.alpha, span <= 0f ? 1f : (time - a.time) / span);
				}
			}
			return m_AlphaKeys[m_AlphaKeys.Length - 1].alpha;
		}

		public bool Equals(Gradient other)
		{
			if (ReferenceEquals(other, null))
				return false;
			if (ReferenceEquals(this, other))
				return true;
			if (mode != other.mode || m_ColorKeys.Length != other.m_ColorKeys.Length || m_AlphaKeys.Length != other.m_AlphaKeys.Length)
				return false;
			for (int i = 0; i < m_ColorKeys.Length; i++)
				if (m_ColorKeys[i].color != other.m_ColorKeys[i].color || m_ColorKeys[i].time != other.m_ColorKeys[i].time)
					return false;
			for (int i = 0; i < m_AlphaKeys.Length; i++)
				if (m_AlphaKeys[i].alpha != other.m_AlphaKeys[i].alpha || m_AlphaKeys[i].time != other.m_AlphaKeys[i].time)
					return false;
			return true;
		}

		public override bool Equals(object o)
		{
			return Equals(o as Gradient);
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(mode, m_ColorKeys.Length, m_AlphaKeys.Length);
		}
	}
}
