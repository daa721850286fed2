// Replacement of UnityStandardAssets.ImageEffects: the DepthOfField camera effect, keeping the values set on it.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class DepthOfField : MonoBehaviour
	{
		public enum BlurSampleCount
		{
			Low = 0,
			Medium = 1,
			High = 2
		}

		public bool visualizeFocus;
		public float focalLength = 10f;
		public float focalSize = 0.05f;
		public float aperture = 0.5f;
		public Transform focalTransform;
		public float maxBlurSize = 2f;
		public bool highResolution;
		public BlurSampleCount blurSampleCount = BlurSampleCount.High;
		public bool nearBlur;
		public float foregroundOverlap = 1f;
	}
}
