/*
 * Implements hold-to-enter. The level-enter input must be pressed down while the interaction is
 * available, then held until 0.6 seconds accumulate. Releasing drains the timer at the same rate.
 * Update publishes progress as timer divided by 0.6 every frame. A start event fires when the
 * timer leaves zero and a stop event fires when it returns to zero. Deactivating input resets
 * everything and dispatches the stop event.
 */
using System;
using UnityEngine;

public class LevelEntranceInteractionTrigger : InteractionTrigger
{
    /// <summary>
    /// Seconds of held input needed to activate.
    /// </summary>
    private static readonly float mTimeToActivateInteraction = 0.6f;

    private float mInteractionProgressTimer;

    private bool mIsInteractionPressed = false;

    private LevelEntrancePromptUpdated mLevelEntrancePromptUpdated = new LevelEntrancePromptUpdated();
    private LevelEntranceEnteringLevelStart mLevelEntranceEnteringLevelStart = new LevelEntranceEnteringLevelStart();
    private LevelEntranceEnteringLevelStopped mLevelEntranceEnteringLevelStopped = new LevelEntranceEnteringLevelStopped();

    protected override void Update()
    {
        base.Update();
        UpdatePrompt();

    }

    protected override bool IsInteractionPressed()
    {
        // The press-down latch means a button already held when input became active does not count
        // until it is pressed again.
        if(mInteractor.InputStore.LevelEnter.isPressedDown)
        {
            mIsInteractionPressed = true;
        }

        if(mIsInteractionPressed)
        {
            if(mInteractor.InputStore.LevelEnter.isHeld)
            {
                // The start event fires only from an empty timer: on the first held frame, or
                // after the timer has fully drained.
                if(mInteractionProgressTimer == 0f)
                {
                    EventDispatcher<LevelEntranceEnteringLevelStart>.Dispatch(mLevelEntranceEnteringLevelStart);
                }

                mInteractionProgressTimer += Time.deltaTime;

                // Example: at 60 fps, about 36 held frames reach 0.6. After that it returns true
                // on every held frame.
                if(mInteractionProgressTimer >= mTimeToActivateInteraction)
                    return true;
            }
            else if(mInteractionProgressTimer > 0f)
            {
                // Example: releasing at 0.3 seconds takes about 0.3 seconds to drain. Holding
                // again mid-drain resumes from the remaining value without a new start event.
                mInteractionProgressTimer -= Time.deltaTime;
                // The clamp keeps the exact-zero check reachable and stops progress from going
                // negative.
                mInteractionProgressTimer = Mathf.Max(0f, mInteractionProgressTimer);

                if(mInteractionProgressTimer == 0f)
                {
                    EventDispatcher<LevelEntranceEnteringLevelStopped>.Dispatch(mLevelEntranceEnteringLevelStopped);
                }
            }
        }

        return false;
    }

    protected override void ActivateInteractorInput(PlayerLogic interactor)
    {
        interactor.ActivateEnterLevelInput(true);
    }

    protected override void DeactivateInteractorInput(PlayerLogic interactor)
    {
        // Clearing the latch and timer means the next activation starts from a fresh press-down.
        mIsInteractionPressed = false;
        mInteractionProgressTimer = 0f;
        interactor.ActivateEnterLevelInput(false);
        EventDispatcher<LevelEntranceEnteringLevelStopped>.Dispatch(mLevelEntranceEnteringLevelStopped);
    }

    private void UpdatePrompt()
    {
        // Normally between 0 and 1. It can slightly exceed 1 on the frame the threshold is
        // crossed, since the timer overshoots by that frame's delta.
        mLevelEntrancePromptUpdated.Progress = mInteractionProgressTimer / mTimeToActivateInteraction;

        EventDispatcher<LevelEntrancePromptUpdated>.Dispatch(mLevelEntrancePromptUpdated);
    }
}
