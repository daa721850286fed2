/*
 * Suspends gravity for a limited time after the player leaves the ground, as a small state machine
 * driven by the grounded flag. Setup must run first: it stores the ground, motion and velocity
 * objects and picks the starting mode from the current grounded state. MyUpdate is then called
 * repeatedly to move between modes. Entering the active-suspension mode copies the max duration
 * into a countdown, turns on the vertical gravity override and zeroes the cached Y velocity.
 * Landing or the countdown reaching zero turns the override off again. TearDown switches to None,
 * which also turns the override off.
 */
using UnityEngine;

[System.Serializable]
public class PlayerStateRollAttackGravitySuspension
{
    /// <summary>
    /// MyUpdate never leaves None or SuspensionDisabled; only an outside SetMode call moves out of
    /// them.
    /// </summary>
    public enum Modes
    {
        None,
        GroundedAndWillInitiateSuspensionIfBecomeNotGrounded,
        NotGroundedAndSuspensionPeriodIsActive,
        NotGroundedAndNoSuspensionButWillReevaluateIfBecomeGrounded,
        SuspensionDisabled,
    }

    public DevBool  IsLoggingWhenGravitySuspendChanges;

    /// <summary>
    /// The default value of Modes is None, its first member.
    /// </summary>
    private Modes   mGravitySuspensionMode = new Modes();
    /// <summary>
    /// Read only when the active mode is entered, so a change made during an active period takes
    /// effect on the next one.
    /// </summary>
    private float   mOffEdgeGravitySuspendMaxDuration;
    private float   mOffEdgeGravitySuspendCountdown;

    private PlayerGround        mPlayerGround;
    [System.NonSerialized]
    private PlayerMotion        mPlayerMotion;
    private VelocityCache       mVelocityCache;
   
    public void Setup(PlayerGround playerGround, PlayerMotion playerMotion, VelocityCache velocityCache)
    {
        mPlayerGround           = playerGround;
        mPlayerMotion           = playerMotion;
        mVelocityCache          = velocityCache;

        mGravitySuspensionMode  = Modes.None;

        // Starting in the air gives no suspension; the player must land first before a later edge
        // can start one.
        SetMode(mPlayerGround.IsGrounded ? Modes.GroundedAndWillInitiateSuspensionIfBecomeNotGrounded
                                         : Modes.NotGroundedAndNoSuspensionButWillReevaluateIfBecomeGrounded);
    }
    
    public void TearDown()
    {
        SetMode(Modes.None);
    }

    public void SetSuspendMaxDuration(float maxSuspendDuration)
    {
        mOffEdgeGravitySuspendMaxDuration = maxSuspendDuration;
    }

    /// <summary>
    /// There is no check against the current mode, so setting the active mode again restarts the
    /// countdown at the full duration.
    /// </summary>
    public void SetMode(Modes wantedGravitySuspensionMode)
    {
        switch (wantedGravitySuspensionMode)
        {
            case Modes.None:
            case Modes.SuspensionDisabled:
                {
                    SetGravityOverrideEnable(false);
                }
                break;
            case Modes.GroundedAndWillInitiateSuspensionIfBecomeNotGrounded:
                {
                    SetGravityOverrideEnable(false);
                }
                break;
            case Modes.NotGroundedAndSuspensionPeriodIsActive:
                {
                    // A landing followed by a new fall also restarts the countdown here, so each
                    // edge gets the full duration.
                    mOffEdgeGravitySuspendCountdown = mOffEdgeGravitySuspendMaxDuration;
                    SetGravityOverrideEnable(true);
                }
                break;
            case Modes.NotGroundedAndNoSuspensionButWillReevaluateIfBecomeGrounded:
                {
                    SetGravityOverrideEnable(false);
                }
                break;
        }
        
        mGravitySuspensionMode = wantedGravitySuspensionMode;
    }
    
    public void MyUpdate()
    {
        bool    isGrounded = mPlayerGround.IsGrounded;

        switch (mGravitySuspensionMode)
        {
            case Modes.GroundedAndWillInitiateSuspensionIfBecomeNotGrounded:
                {
                    if (!isGrounded)
                    {
                        SetMode(Modes.NotGroundedAndSuspensionPeriodIsActive);
                    }
                }
                break;
            case Modes.NotGroundedAndSuspensionPeriodIsActive:
                {
                    if (isGrounded)
                    {
                        SetMode(Modes.GroundedAndWillInitiateSuspensionIfBecomeNotGrounded);
                    }
                    else
                    {
                        MoveMath.CountdownToZero(ref mOffEdgeGravitySuspendCountdown);
                    
                        // The active period ends here only once the countdown equals exactly 0f.
                        if (mOffEdgeGravitySuspendCountdown == 0f)
                        {
                            SetMode(Modes.NotGroundedAndNoSuspensionButWillReevaluateIfBecomeGrounded);
                        }
                    }
                }
                break;
            case Modes.NotGroundedAndNoSuspensionButWillReevaluateIfBecomeGrounded:
                {
                    if (isGrounded)
                    {
                        SetMode(Modes.GroundedAndWillInitiateSuspensionIfBecomeNotGrounded);
                    }
                }
                break;
            // SuspensionDisabled keeps the override off; None has no case and also does nothing
            // here.
            case Modes.SuspensionDisabled:
                {
                }
                break;
        }
    }
    
    /// <summary>
    /// Enabling acts only when the override is off, so the Y velocity is zeroed once per
    /// activation. Disabling clears any active override, whichever code turned it on.
    /// </summary>
    private void SetGravityOverrideEnable(bool wantSuspendEnabled)
    {
        bool    isGravityOverrideEnabledNow = mPlayerMotion.MotionY.IsGravityOverriden;

        if (wantSuspendEnabled && !isGravityOverrideEnabledNow)
        {
            mPlayerMotion.MotionY.SetGravityOverride(true, 0f);
            // Zeroing the cached Y velocity as well drops any vertical speed carried off the edge.
            mVelocityCache.SetVelocityY(0f);
        }
        else if (!wantSuspendEnabled)
        {
            if (isGravityOverrideEnabledNow)
            {
                mPlayerMotion.MotionY.SetGravityOverride(false, 0f);
            }
        }
    }
}
