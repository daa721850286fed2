// Stand-in of the Unity engine: AnimationCurve.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public class AnimationCurve : IEquatable<AnimationCurve>
	{
		List<Keyframe> m_Keys = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public AnimationCurve()
		{
		}

		public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
		public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

		public Keyframe[] keys
		{
			get { return m_Keys.ToArray(); }
			set
			{
				m_Keys = new List<Keyframe>(value ?? new Keyframe[0]);
				m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
			}
		}

		public int length { get { return m_Keys.Count; } }

		public Keyframe this[int index] { get { return m_Keys[index]; } }

		public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
		{
			return Linear(timeStart, value, timeEnd, value);
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if (timeStart == timeEnd)
				return new AnimationCurve(new Keyframe(timeStart, valueStart));
			float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if (timeStart == timeEnd)
				return new AnimationCurve(new Keyframe(timeStart, valueStart));
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}

		public float Evaluate(float time)
		{
			int count = m_Keys.Count;
			if (count == 0)
				return 0f;
			if (count == 1)
				return m_Keys[0].value;
			float start = m_Keys[0].time;
			float end = m_Keys[count - 1].time;
			float span = end - start;
			if (time < start)
				time = Wrap(time, start, span, preWrapMode);
			else if (time > end)
				time = Wrap(time, start, span, postWrapMode);
			if (time <= start)
				return m_Keys[0].value;
			if (time >= end)
				return m_Keys[count - 1].value;
			int i = 1;
			while (m_Keys[i].time < time)
				i++;
			return Interpolate(m_Keys[i - 1], m_Keys[i], time);
		}

		static float Wrap(float time, float start, float span, WrapMode mode)
		{
			if (span <= 0f)
				return start;
			switch (mode)
			{
				case WrapMode.Loop: return start + Mathf.Repeat(time - start, span);
				case WrapMode.PingPong: return start + Mathf.PingPong(time - start, span);
				default: return time;
			}
		}

		// Cubic Hermite between two keys using the out tangent of the first and the in tangent of the second.
		static float Interpolate(Keyframe k0, Keyframe k1, float time)
		{
			float dt = k1.time - k0.time;
			if (dt <= 0f)
				return k1.value;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
				return k0.value;
			float s = (time - k0.time) / dt;
			float s2 = s * s;
			float s3 = s2 * s;
			float m0 = k0.outTangent * dt;
			float m1 = k1.inTangent * dt;
			return (2f * s3 - 3f * s2 + 1f) * k0.value
				+ (s3 - 2f * s2 + s) * m0
				+ (-2f * s3 + 3f * s2) * k1.value
				+ (s3 - s2) * m1;
		}

		public bool Equals(AnimationCurve other)
		{
			if (ReferenceEquals(other, null))
				return false;
			if (ReferenceEquals(this, other))
				return true;
			if (preWrapMode != other.preWrapMode || postWrapMode != other.postWrapMode || m_Keys.Count != other.m_Keys.Count)
				return false;
			for (int i = 0; i < m_Keys.Count; i++)
				if (!m_Keys[i].Equals(other.m_Keys[i]))
					return false;
			return true;
		}

		public override bool Equals(object o)
		{
			return Equals(o as AnimationCurve);
		}

		public override int GetHashCode()
		{
			return m_Keys.Count.GetHashCode() ^ preWrapMode.GetHashCode() ^ (postWrapMode.GetHashCode() << 4);
		}
	}
}
