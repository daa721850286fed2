/*
 * Scales each material color by an animator float. The scaling is relative to the color cached in
 * Awake, so values do not compound from frame to frame.
 */
using UnityEngine;

public class ScaleMaterialColorFromAnimator : SetMaterialPropertyFromAnimator
{
	Color[] mInitialColors;

	protected override void Awake()
	{
		// Base class
		base.Awake();

		// Cache
		this.mInitialColors = new Color[this.mMaterials.Length];

		for (int i=0; i<this.mMaterials.Length; ++i)
		{
			this.mInitialColors[i] = this.mMaterials[i].GetColor(this.mPropertyId);
		}
	}

	// Update methods
	protected override void ApplyPropertyValue()
	{
		float scaler = this.Animator.GetFloat(this.mAnimatorParamHash);

		for (int i=0; i<this.mMaterials.Length; ++i)
		{
			// For example, an initial color of (1, 0.5, 0, 1) with a scaler of 0.5 gives (0.5,
			// 0.25, 0, 0.5); alpha is scaled too.
			this.mMaterials[i].SetColor(this.mPropertyId, this.mInitialColors[i] * scaler);
		}
	}
}
