/*
 * Groups the squash and override layers of the YL model's animator. MyStart binds both layers to
 * that animator, taken from PlayerLogic, and the other methods forward reset and per-animator
 * reset calls to both. Only the squash layer is updated each frame.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerAnimatorLayers
{
	public AnimatorLayerItem LayerSquash;

	public PlayerAnimatorLayerOverride LayerOverride;

	private Animator mAnimator;

	public void MyStart(PlayerLogic logic)
	{
		mAnimator = logic.MyPlayerXFModels.YL.XFAnimator;
		LayerSquash.MyStart(mAnimator, PlayerAnimationHash.AnimatorLayers.YLSquash, 1f);
		LayerOverride.MyStart(mAnimator, PlayerAnimationHash.AnimatorLayers.YLOverride);
	}

	public void MyUpdate()
	{
		LayerSquash.MyUpdate();
	}

	public void DoReset()
	{
		LayerSquash.DoReset();
		LayerOverride.DoReset();
	}

	public void ResetLayersForAnimator(Animator animator)
	{
		LayerSquash.ResetLayerForAnimator(animator);
		LayerOverride.ResetLayerForAnimator(animator);
	}
}
