/*
 * Starts cross-fades on whichever animator PlayerXFModels reports as current, so MyStart must
 * supply the models before either call. CrossFadeInFixedTime passes seconds straight through on
 * the hash item's layer. CrossFade converts seconds into a fraction of the current state's length
 * and always targets layer 0.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerAnimationTransition
{
	public DevBool IsLoggingEnabled;

	private PlayerXFModels mPlayerXFModels;

	public void MyStart(PlayerXFModels playerFXModels)
	{
		mPlayerXFModels = playerFXModels;
	}

	private float transitionStart_deprecated(int transitionToHash, float durationInSeconds)
	{
		Animator animatorCurrent = mPlayerXFModels.GetAnimatorCurrent();
		AnimatorStateInfo currentAnimatorStateInfo = animatorCurrent.GetCurrentAnimatorStateInfo(0);
		// Example: 0.25 s against a 2 s state gives 0.125. Any duration longer than the state
		// clamps to 1.
		float result = Mathf.Clamp(durationInSeconds / currentAnimatorStateInfo.length, 0f, 1f);
		return result;
	}

	public void CrossFadeInFixedTime(PlayerAnimationHashItem animationHashItem, float durationInSeconds, float startTimeInSeconds = 0f)
	{
		Animator animatorCurrent = mPlayerXFModels.GetAnimatorCurrent();
		if ((bool)IsLoggingEnabled)
		{
		}
		animatorCurrent.CrossFadeInFixedTime(animationHashItem.Hash, durationInSeconds, animationHashItem.LayerID, startTimeInSeconds);
	}

	public void CrossFade(int animationHash, float durationInSeconds)
	{
		float normalizedTransitionTime = transitionStart_deprecated(animationHash, durationInSeconds);
		Animator animatorCurrent = mPlayerXFModels.GetAnimatorCurrent();
		animatorCurrent.CrossFade(animationHash, normalizedTransitionTime, 0, 0f);
	}
}
