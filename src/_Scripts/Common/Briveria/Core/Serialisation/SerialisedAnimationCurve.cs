/*
 * Turns an AnimationCurve into plain serialisable fields and back. The two wrap modes are stored
 * as ints, and each keyframe is stored as a small struct.
 */
using UnityEngine;

namespace Briveria.Core.Serialisation
{
	[System.Serializable]
	public class SerialisedAnimationCurve : SerialisedData<AnimationCurve>
	{
		[SerializeField]
		private SerialisedKeyframe[] mKeys;

		[SerializeField]
		private int mPreWrapMode;

		[SerializeField]
		private int mPostWrapMode;

		public override void Serialise(AnimationCurve dataToSerialise)
		{
			// The WrapMode enums are stored as ints and cast back in Deserialise.
			mPreWrapMode = (int)dataToSerialise.preWrapMode;
			mPostWrapMode = (int)dataToSerialise.postWrapMode;

			mKeys = new SerialisedKeyframe[dataToSerialise.keys.Length];
			for(int i = 0; i < dataToSerialise.keys.Length; ++i)
			{
                mKeys[i] = new SerialisedKeyframe()
                {
                    Time = dataToSerialise.keys[i].time,
                    Value = dataToSerialise.keys[i].value,

					InTangent = dataToSerialise.keys[i].inTangent,
					OutTangent = dataToSerialise.keys[i].outTangent,
				};
			}
		}

		public override AnimationCurve Deserialise()
		{
			// Reads mKeys as filled by Serialise or restored by Unity's serialiser.
			Keyframe[] keyframes = new Keyframe[mKeys.Length];
			for(int i = 0; i < mKeys.Length; ++i)
			{
				keyframes[i] = mKeys[i].ToKeyframe();
			}

            AnimationCurve curveToReturn = new AnimationCurve(keyframes);

            curveToReturn.preWrapMode = (WrapMode)mPreWrapMode;
            curveToReturn.postWrapMode = (WrapMode)mPostWrapMode;
            return curveToReturn;
		}

		[System.Serializable]
		private struct SerialisedKeyframe
		{
			public float Time;
			public float Value;

			public float InTangent;
			public float OutTangent;

			/// <summary>
			/// Only time, value and the two tangents round-trip; every other keyframe setting comes
			/// from this constructor's defaults.
			/// </summary>
			public Keyframe ToKeyframe()
			{
				return new Keyframe(Time, Value, InTangent, OutTangent);
			}
		}
	}

}
