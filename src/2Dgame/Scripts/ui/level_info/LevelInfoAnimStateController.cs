/*
 * Drives the level info panel's Animator through triggers. SetupAnimator clears all six triggers
 * and sets the starting one. UpdateLevelState then fires a transition or reveal trigger whenever
 * the shown state changes. The current state and whether State2 is unlocked are kept between these
 * calls, so SetupAnimator must run first.
 */
using UnityEngine;

public class LevelInfoAnimStateController : MonoBehaviour
{
    private static readonly int mState1ActiveHash                   = Animator.StringToHash("State1_active");
    private static readonly int mState2ActiveHash                   = Animator.StringToHash("State2_active");
    private static readonly int mState2RevealHash                   = Animator.StringToHash("State2_reveal");
    private static readonly int mTransitionToState1Hash             = Animator.StringToHash("transitionTo_State1");
    private static readonly int mTransitionToState2Hash             = Animator.StringToHash("transitionTo_State2");
    private static readonly int mState1OnlyActiveHash               = Animator.StringToHash("State1Only_active");

    private Animator mAnimator;
    private LevelState mCurrentLevelState;
    private bool mIsState2Unlocked;

    private void Awake ()
    {
        mAnimator = this.GetComponentWithAssert<Animator>();
    }

    public void SetupAnimator(LevelState levelState, bool isState1Unlocked, bool isState2Unlocked)
    {
        mCurrentLevelState   = levelState;
        mIsState2Unlocked    = isState2Unlocked;

        // Every trigger is reset first so that a trigger left over from an earlier setup cannot
        // fire alongside the new one.
        mAnimator.ResetTrigger(mState1ActiveHash);
        mAnimator.ResetTrigger(mState2ActiveHash);
        mAnimator.ResetTrigger(mState2RevealHash);
        mAnimator.ResetTrigger(mTransitionToState1Hash);
        mAnimator.ResetTrigger(mTransitionToState2Hash);
        mAnimator.ResetTrigger(mState1OnlyActiveHash);

        // The two-state layout needs both states unlocked. Otherwise the State1-only layout is
        // used whatever levelState is.
        var isDoubleStateActive = isState1Unlocked && isState2Unlocked;

        if (isDoubleStateActive)
        {
            switch (mCurrentLevelState)
            {
                case LevelState.State1:
                {
                    mAnimator.SetTrigger(mState1ActiveHash);
                    break;
                }
                case LevelState.State2:
                {
                    mAnimator.SetTrigger(mState2ActiveHash);
                    break;
                }
            }
        }
        else
        {
            mAnimator.SetTrigger(mState1OnlyActiveHash);
        }
    }

    public void UpdateLevelState(LevelState levelState)
    {
        // Passing the current state again fires nothing.
        if (mCurrentLevelState != levelState)
        {
            mCurrentLevelState = levelState;

            switch (mCurrentLevelState)
            {
                case LevelState.State1:
                {
                    mAnimator.SetTrigger(mTransitionToState1Hash); 
                    break;
                }
                case LevelState.State2:
                {
                    // The first switch to State2 while it is locked plays the reveal and marks
                    // State2 unlocked, so later switches use the normal transition.
                    if (!mIsState2Unlocked)
                    {
                        mIsState2Unlocked = true;
                        mAnimator.SetTrigger(mState2RevealHash);
                    }
                    else
                    {
                        mAnimator.SetTrigger(mTransitionToState2Hash);
                    }

                    break;
                }
            }
        }
    }
}
