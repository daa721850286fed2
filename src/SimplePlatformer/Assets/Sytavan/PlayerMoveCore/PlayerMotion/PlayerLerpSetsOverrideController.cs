using System;
using UnityEngine;

/// This class controls lerp overrides for landing.
///
/// If suppressed, the override is removed until it's unsuppressed,
/// at which point it is applied again while time remains.
///
/// Otherwise, the landing override is kept in place while the target speed has same sign as current speed and active input.
/// This prevents the player feeling like they're skidding across ice.
/// 
/// Once the target motion becomes zero or opposite to the current motion, the landing override is stopped.
/// This allows landings onto steep slopes to surrender control to the player once on the ground.
[Serializable]
public class PlayerLerpSetsOverrideController
{
    /// The duration at which the _LandIntoMovement lerp sets are used when touching ground
    /// in the air after flying fast (eg super jump or reset spring).
    public float LandIntoMotionOverrideLerpSetDuration = 0.5f;

    public DevBool IsLoggingOverrideCancelledWhenCurrentVelocityIsZero;
    public DevBool IsLoggingOverrideMaintainedWhileTargetIsZeroOrOppositeToCurrent;
    public DevBool IsLoggingOverrideSuppressWhileTargetMatchesCurrentSign;

    private enum SuppressModes
    {
        None,
        InactiveDefault,
        Active,
    }

    public PlayerLerpSet Motion2DLerpSet;
    public PlayerLerpSet LandIntoMotionOverrideLerpSet;
    /// <summary>
    /// Above zero means the landing override is in effect, whether suppressed or not. Zero means
    /// there is none.
    /// </summary>
    private float mOverrideLerpSetCountdown;
    private PlayerLerpSets mPlayerLerpSets;
    private PlayerMotion mPlayerMotion;

    private SuppressModes mSuppressMode;

    /// <summary>
    /// Mode is forced to None first so the transition below cannot take the Active branch and
    /// re-add an override at startup.
    /// </summary>
    public void MyStart( PlayerLerpSets playerLerpSets, PlayerMotion playerMotion )
    {
        mPlayerLerpSets = playerLerpSets;
        mPlayerMotion = playerMotion;
        mSuppressMode = SuppressModes.None;
        this.SetSuppressMode(SuppressModes.InactiveDefault);
    }
    public void MyFixedUpdate()
    {
        // Exit early if override not needed.
        if (!IsOverrideApplied()) return;
        {
            // How to determine when the override is done early.
            float currentSpeed = mPlayerMotion.GetCurrentFlattenedVelocityXZ().x;
            float targetSpeed = mPlayerMotion.GetTargetFlattenedVelocityXZ().x;
    
            bool isOverrideTimeFinished = MoveMath.CountdownToZeroStatus(ref mOverrideLerpSetCountdown) <= 0;
            bool isCurrentSpeedZero = currentSpeed == 0f;
            // Mathf.Sign returns 1 for zero, so a zero target counts as matching a positive
            // current speed. The separate zero checks keep that case apart.
            bool isCurrentSignMatchesTargetSign = Mathf.Sign(targetSpeed) == Mathf.Sign(currentSpeed);
    
            // First, check if current speed is zero.
            if (isCurrentSpeedZero)
            {
                ClearOverride();
            }
            // Next, check if Landing override time is done. Note that it may get suppressed while this is true.
            else if (isOverrideTimeFinished)
            {
                // A zero target or opposite signs hold the override past its duration. For
                // example, current 3 and target -2 keep it.
                bool isEitherTargetOrCurrentSpeedZeroBothOppositeSign =
                    targetSpeed == 0f ||
                    (currentSpeed != 0 && !isCurrentSignMatchesTargetSign);
                if (isEitherTargetOrCurrentSpeedZeroBothOppositeSign)
                {
                    // Abide until target speed becomes non-conflicting.
                    // Keep the countdown at a minimal value.
                    mOverrideLerpSetCountdown = 0.01f;
                }
                else
                {
                    // Nothing conflicts. End the landing override.
                    ClearOverride();
                }
            }
            // Now if the landing override countdown is not done, allow active input to suppress it.
            else
            {
                bool isTargetSpeedNonZero = targetSpeed != 0f;
                // While time remains, input pushing the same way as current motion suppresses the
                // override. A zero or opposite target restores it.
                bool isSuppressed = isTargetSpeedNonZero && isCurrentSignMatchesTargetSign;
                switch (mSuppressMode)
                {
                    case SuppressModes.InactiveDefault:
                        if (isSuppressed)
                        {
                            this.SetSuppressMode(SuppressModes.Active);
                        }
                        break;
                    case SuppressModes.Active:
                        if (!isSuppressed)
                        {
                            this.SetSuppressMode(SuppressModes.InactiveDefault);
                        }
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Resetting the mode first restores a suppressed override, so the add below only runs when
    /// none is applied. Each call restarts the full duration.
    /// </summary>
    public void AddOverride()
    {
        this.SetSuppressMode(SuppressModes.InactiveDefault);
        if (!IsOverrideApplied())
        {
            mPlayerLerpSets.AddOverride(Motion2DLerpSet, LandIntoMotionOverrideLerpSet);
        }
        // At least one more fixed update.
        mOverrideLerpSetCountdown = LandIntoMotionOverrideLerpSetDuration;
    }
    /// <summary>
    /// Leaving Active here can re-add the override, so the removal must stay last.
    /// </summary>
    public void ClearOverride()
    {
        this.SetSuppressMode(SuppressModes.InactiveDefault);
        mOverrideLerpSetCountdown = 0f;
        mPlayerLerpSets.RemoveOverride(Motion2DLerpSet);
    }
    private bool IsOverrideApplied() { return mOverrideLerpSetCountdown > 0; }
    /// <summary>
    /// The checks see the previous mode, so the assignment must stay last. Leaving Active with time
    /// left re-adds the override, and entering Active removes it.
    /// </summary>
    private void SetSuppressMode(SuppressModes newSuppressMode)
    {
        if (mSuppressMode == SuppressModes.Active && mOverrideLerpSetCountdown != 0)
        {
            mPlayerLerpSets.AddOverride(Motion2DLerpSet, LandIntoMotionOverrideLerpSet);
        }
        if (newSuppressMode == SuppressModes.Active)
        {
            mPlayerLerpSets.RemoveOverride(Motion2DLerpSet);
        }
        mSuppressMode = newSuppressMode;
    }
}
