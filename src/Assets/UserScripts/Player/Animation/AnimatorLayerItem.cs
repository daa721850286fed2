/*
 * Wraps one Animator layer. MyStart stores the Animator, the layer and an initial weight, then
 * applies that weight at once. DoReset restores it, and SetWeightInstant writes a new weight
 * directly.
 */
using UnityEngine;

[System.Serializable]
public class AnimatorLayerItem
{
	public MoveLerp WeightLerp;

	private Animator mAnimator;
	private PlayerAnimationHash.AnimatorLayers mAnimatorLayer;
	private float mInitialWeight;

	public void Play(PlayerAnimationHashItem animation)
	{
		// Restarts the state at fixed time zero on the layer held in the hash item, which may
		// differ from this item's layer.
		mAnimator.PlayInFixedTime(animation.Hash, animation.LayerID, 0f);
	}

	/// <summary>
	/// Must run before Play, DoReset or SetWeightInstant, since they all use mAnimator.
	/// </summary>
	public void MyStart(Animator animator, PlayerAnimationHash.AnimatorLayers playerAnimatorLayer, float initialWeight)
	{
		mAnimator = animator;
		mAnimatorLayer = playerAnimatorLayer;
		mInitialWeight = initialWeight;
		ResetLayerForAnimator(mAnimator);
	}

	public void DoReset()
	{
		ResetLayerForAnimator(mAnimator);
	}

	public void ResetLayerForAnimator(Animator animator)
	{
		// The enum value is cast straight to an Animator layer index, so its numeric value must
		// match the layer's position in the controller.
		animator.SetLayerWeight((int) mAnimatorLayer, mInitialWeight);
	}

	public void SetWeightInstant(float weight)
	{
		SetWeight(weight);
	}

	public void MyUpdate()
	{
	}

	private void SetWeight(float weight)
	{
		mAnimator.SetLayerWeight((int) mAnimatorLayer, weight);
	}
}
