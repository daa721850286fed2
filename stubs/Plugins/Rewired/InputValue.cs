// Replacement of Rewired: the frame-stamped value of one input element or action, as a device fills it.
using UnityEngine;

namespace Rewired
{
	internal sealed class InputValue
	{
		const int kHistory = 3;
		readonly float[] mValues = new float[kHistory];
		readonly int[] mFrames = new int[kHistory];
		int mCount;
		float mActiveSince;

		public long activity { get; private set; }

		public void Set(float value)
		{
			int frame = Time.frameCount;
			float latest = mCount > 0 ? mValues[0] : 0f;
			if (mCount > 0 && mFrames[0] == frame)
				mValues[0] = value;
			else
			{
				for (int i = kHistory - 1; i > 0; i--)
				{
					mValues[i] = mValues[i - 1];
					mFrames[i] = mFrames[i - 1];
				}
				mValues[0] = value;
				mFrames[0] = frame;
				if (mCount < kHistory)
					mCount++;
			}
			if (latest == 0f && value != 0f)
				mActiveSince = Time.unscaledTime;
			if (value != 0f)
				activity = ++ReInput.s_ActivityCounter;
		}

		public float ValueAt(int frame)
		{
			for (int i = 0; i < mCount; i++)
			{
				if (mFrames[i] < frame)
					return mValues[i];
			}
			return 0f;
		}

		public float value
		{
			get { return ValueAt(Time.frameCount); }
		}

		public float previous
		{
			get { return ValueAt(Time.frameCount - 1); }
		}

		public float timeActive
		{
			get { return value != 0f ? Time.unscaledTime - mActiveSince : 0f; }
		}
	}
}
