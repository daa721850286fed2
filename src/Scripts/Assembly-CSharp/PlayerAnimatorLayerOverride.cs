/*
 * Decides which sub-state owns one animator override layer. Callers switch requests on or off;
 * active requests are kept as bits in a mask, and the lowest set bit wins. The winner is written
 * to the animator's sub-state parameter, and the layer weight is set from the weight last recorded
 * for that winner. With no requests active, sub-state 0 (None) wins.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerAnimatorLayerOverride
{
	public class AnimatorSubStates
	{
		public const int None = 0;

		public const int OuchReaction = 1;

		public const int GrabRope = 2;

		public const int ZipwireHangOuchReaction = 3;

		public const int Max = 4;
	}

	public DevBool IsLoggingEnabled;

	private Animator mAnimator;

	private PlayerAnimationHash.AnimatorLayers mAnimatorLayerID;

	private int ActiveSubStateRequestsBitmask;

	private int CurrentSubState;

	/// <summary>
	/// Indexed by sub-state and sized to Max. A sub-state outside 0 to 3 throws in RecordWeight or
	/// RecallWeight.
	/// </summary>
	private float[] RequestWeights = new float[4];

	public void MyStart(Animator animator, PlayerAnimationHash.AnimatorLayers animatorLayerID)
	{
		mAnimator = animator;
		mAnimatorLayerID = animatorLayerID;
		DoReset();
	}

	/// <summary>
	/// Clears the current sub-state and the stored weights but leaves ActiveSubStateRequestsBitmask
	/// as it was.
	/// </summary>
	public void DoReset()
	{
		CurrentSubState = 0;
		ResetLayerForAnimator(mAnimator);
		Array.Clear(RequestWeights, 0, RequestWeights.Length);
	}

	public void RequestSetSubStateAndWeight(bool isRequestingActive, int animatorLayerSubState, float layerWeight)
	{
		RecordWeight(animatorLayerSubState, layerWeight);
		// Example: GrabRope (2) maps to bit value 4.
		int subStateBit = 1 << animatorLayerSubState;
		if (isRequestingActive)
		{
			ActiveSubStateRequestsBitmask |= subStateBit;
		}
		else
		{
			ActiveSubStateRequestsBitmask &= ~subStateBit;
		}
		if ((bool)IsLoggingEnabled)
		{
		}
		// A lower sub-state number means higher priority. With OuchReaction and GrabRope both
		// requested (mask 0b0110), OuchReaction (1) wins.
		int highestPriorityState = CalculateHighestPriorityState(ActiveSubStateRequestsBitmask);
		if (highestPriorityState != CurrentSubState)
		{
			if ((bool)IsLoggingEnabled)
			{
			}
			CurrentSubState = highestPriorityState;
			PlayerAnimationHash.ParameterAnimationSubStateOverride.SetInt(mAnimator, CurrentSubState);
		}
		else if ((bool)IsLoggingEnabled)
		{
		}
		// The weight is applied even when the winner is unchanged, so a fresh weight for the
		// controlling sub-state takes effect immediately.
		mAnimator.SetLayerWeight((int)mAnimatorLayerID, RecallWeight(CurrentSubState));
	}

	public void RequestSetLayerWeight(int animatorLayerSubState, float weight)
	{
		RecordWeight(animatorLayerSubState, weight);
		// The weight is recorded even for a sub-state not in control, so it is applied if that
		// sub-state wins later.
		if (IsSubStateInControl(animatorLayerSubState))
		{
			if ((bool)IsLoggingEnabled)
			{
			}
			mAnimator.SetLayerWeight((int)mAnimatorLayerID, weight);
		}
		else if ((bool)IsLoggingEnabled)
		{
		}
	}

	public bool IsSubStateInControl(int animatorLayerSubState)
	{
		return animatorLayerSubState == CurrentSubState;
	}

	public void ResetLayerForAnimator(Animator animator)
	{
		animator.SetLayerWeight((int)mAnimatorLayerID, RecallWeight(CurrentSubState));
	}

	private int CalculateHighestPriorityState(int bitmask)
	{
		return GetLeastSignificantBit(bitmask);
	}

	private int GetLeastSignificantBit(int bitmask)
	{
		for (int i = 0; i < 32; i++)
		{
			if ((bitmask & (1 << i)) != 0)
			{
				return i;
			}
		}
		// An empty mask falls through to 0, the None sub-state.
		return 0;
	}

	private void RecordWeight(int animatorLayerSubState, float layerWeight)
	{
		RequestWeights[animatorLayerSubState] = layerWeight;
	}

	private float RecallWeight(int animatorLayerSubState)
	{
		return RequestWeights[animatorLayerSubState];
	}
}
