using UnityEngine;

//===============================================================================
// STEEP SLOPE FORCE_X_Z"S" STATE
//===============================================================================


[System.Serializable]
public class PlayerState3DSteepSlope : PlayerState
{
    /// <summary>
    /// Logging toggle for this state.
    /// </summary>
    [Header("Dev")]
    public DevBool IsLoggingEnabled;


    /// <summary>
    /// None only exists outside the state. Entering or leaving it is what resets the slope normal
    /// and clamps exit speed in SetSubState.
    /// </summary>
    private enum SubStates
    {
        None,
        OnSteepSlope,
        AfterSteepSlope
    }
    private SubStates mSubState;
    /// <summary>
    /// Built once in StateStart and passed to the common fall update every Update.
    /// </summary>
    private PlayerStateFallCommon.UpdateFlags.Flags mSteepSlopeUpdateFlags;


    [Header("Enter Steep Slope Conditions")]
    [Tooltip("Condition: The player must be on a slope at least this steep.")]
    public float EnterSteepSlopeWhenExceedingSlopeAngleDeg = 56.0f;
    [Tooltip("Condition: The player must be at least this close to the ground.")]
    public float EnterSteepSlopeWhenCloseToGroundThreshold = 0.5f;

    
    [Header("Slope Force Applied")]
    public float SteepSlopeForceXZPerSecond = 12.0f;
    public float SteepSlopeForceYPerSecond = -10.0f;
    public float SteepSlopeVelocityMagnitudeReductionPerSecond = 22.0f;
    /// <summary>
    /// ClampMagnitude on exit keeps direction and caps XZ speed at this value. For example, 8
    /// units/s becomes 1.
    /// </summary>
    public float OnExitVelocityMagnitudeClamp = 1.0f;  // This is so we aren't exiting at such an extreme speed - if you hit this value, we can have problems with the next state - propulsion etc etc)

    [Tooltip("How long to continue motion after exiting the steep slope.")]
    public float AfterSteepSlopeDuration = 0.05f;      // This helps with jerkiness, as ground is jumping at this point.
    private float mAfterSteepSlopeCountdown;
    private Vector3 mMostRecentValidSteepSlopeNormal;


    public override void StateStart()
    {
        // "Force X,Y,Z" - in FixedUpdate, we only apply these flags.
        mSteepSlopeUpdateFlags = PlayerStateFallCommon.UpdateFlags.GetFlags(
            PlayerStateFallCommon.UpdateFlags.UpdateFlagsDefault3D,                                                                               
            PlayerStateFallCommon.UpdateFlags.Flags.UpdateModeFixedUseInput | PlayerStateFallCommon.UpdateFlags.Flags.FixedGroundSnapTowards |   PlayerStateFallCommon.UpdateFlags.Flags.AirVelocityXorZPermitted);
    }
    public override void StateEnter(CharState fromState)
    {
        //  These states are disabled indentically, irrespective of any other mode
        states.Common.Common3DJumpOn.StateEnterCheck(fromState, this);
        states.Common.CommonFall.StateEnterCheck(this);

        StateEnterStartDefaultAnimation(fromState, this);

        // Forces the previous sub-state to None so SetSubState resets the stored normal to
        // Vector3.up. That normal has zero XZ, so no slope push happens until a real slope normal
        // is sampled.
        mSubState = SubStates.None;
        SetSubState(SubStates.OnSteepSlope);
    }
    public override void StateUpdate()
    {
        // We've entered StateUpdate, which means something has changed.This is not just because we've hit Y.
        // Important: this is simply determining whether there is CHANGE in behaviour.
        // There is no CURRENT behaviour influence Y hitting other than being the very same hit behaviour as a flat plane.

        // These "0 frame gap" states operate in Update - this is == 0 of those states updates in FixedUpdate.
        states.Common.Common3DJumpOn.StateUpdate(this);
        var isAtLeastOneComponentActive1Or2 = statesCommon.CommonFall.StateUpdate3D(mSteepSlopeUpdateFlags);

        // Sub-state changes only run when the common fall update reports no active component this
        // frame.
        if (!isAtLeastOneComponentActive1Or2)
        {
            switch (mSubState)
            {
                case SubStates.OnSteepSlope:       
                    if (!IsSteepSlopeStateRequired())
                    {
                        SetSubState(SubStates.AfterSteepSlope);
                    }
                    break;

                case SubStates.AfterSteepSlope:
                    if (IsSteepSlopeStateRequired())
                    {
                        SetSubState(SubStates.OnSteepSlope);
                    }
                    else
                    {
                        // Leave for falling only after AfterSteepSlopeDuration has run out without
                        // the slope becoming steep again.
                        if (MoveMath.CountdownToZeroStatus(ref mAfterSteepSlopeCountdown) < 1)
                        {
                            stateLogic.SetState(GetPlayerState3DFallIdleOrMotion());
                        }
                    }
                    break;
            }
        }
    }
    public override void StateFixedUpdate()
    {
        // Skip update if waiting to change state - we can get 1 extra cycle of this happening.
        if (stateLogic.IsWaitingToChangeState())
        {
            return;
        }

        // Only OnSteepSlope refreshes the normal. During AfterSteepSlope the last sampled normal
        // keeps driving the push. Its Y is zeroed in the stored field itself, so later steps reuse
        // the flattened direction.
        switch (mSubState)
        {
            case SubStates.OnSteepSlope:
                if (IsSteepSlopeStateRequired())
                {
                    mMostRecentValidSteepSlopeNormal = ground.GetSurfaceBelowSlopeNormal();
                }
                break;
        }

        // When we have a valid normal to work with...
        if (mMostRecentValidSteepSlopeNormal.x != 0.0f || mMostRecentValidSteepSlopeNormal.z != 0.0f)
        {
            // Step 1) - remove any Y you sneakily would have
            mMostRecentValidSteepSlopeNormal.y = 0.0f;
            // Step 2) - normalise this out again
            mMostRecentValidSteepSlopeNormal.Normalize();
            //      Reduce existing velocity.x/velocity.z magnitude by X per second.
            ReduceCurrentXZVelocityMagnitude(SteepSlopeVelocityMagnitudeReductionPerSecond);
            // 2) Change motion to go down slope by X per second...
            AddForceToExternalVelocity(       mMostRecentValidSteepSlopeNormal,            SteepSlopeForceXZPerSecond,     SteepSlopeForceYPerSecond);
        }
    }
    public override void StateExit(CharState intoState)      
    {
        // Clamping XZ velocity through SetSubState(None) happens before the common exit checks
        // run.
        SetSubState(SubStates.None);

        states.Common.CommonFall.StateExitCheck();
        states.Common.Common3DJumpOn.StateExitCheck(intoState, this);
    }


    // EXCLUSIVELY for STEEP SLOPE CHECK ...
    public bool TrySetState()
    {
        if (IsSteepSlopeStateRequired())
        {
            // Callers use the return value to learn whether the state change was requested.
            stateLogic.SetState(states.State3DSteepSlope);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Needs a steep slope and either ground contact or being near the ground while not rising. The
    /// angle test is inclusive, so exactly 56 degrees qualifies.
    /// </summary>
    public bool IsSteepSlopeStateRequired()
    {
        var slopeAngleDeg = ground.GetSurfaceBelowSlopeAngleDeg();

        var rule1 = (slopeAngleDeg >= EnterSteepSlopeWhenExceedingSlopeAngleDeg);
        var rule2 = ground.IsGrounded;  
        var rule3 = (ground.HeightAboveGround <= EnterSteepSlopeWhenCloseToGroundThreshold);
        // A positive Y velocity means the player is moving up, such as a jump. That blocks the
        // near-ground route into this state.
        var rule4 = (velocityCache.GetVelocityY() <= 0.0f);
        var rule5 = (rule1 && (rule2 || (rule3 && rule4)));
        return rule5;
    }


    // 2D/3D SHARED
    private void ReduceCurrentXZVelocityMagnitude(float velocityReductionPerSecond)
    {
        var velocityXZ = velocityCache.GetVelocityXZ();
        // Max with zero stops the speed from overshooting into reverse. At 22/s with a 0.02s step,
        // 0.44 is removed, so a speed of 0.3 becomes 0 rather than -0.14.
        var velovityXZMagnitude = Mathf.Max(0.0f, velocityXZ.magnitude - (velocityReductionPerSecond * Time.deltaTime));
        // A zero XZ vector normalizes to zero, so standing still stays still.
        velocityXZ = velocityXZ.normalized * velovityXZMagnitude;
        velocityCache.SetVelocityXZ(velocityXZ);
    }
    private void AddForceToExternalVelocity(Vector3 forceDirection, float forcePerSecond, float forceYPerSecond)
    {
        // FORCE - idea is the same as "lazy velocity" - an AUTO-REDUCING Friction push-off-from-active motion - so you can't stay still in an uncomfortable piece of motion...
        var steepSlopeForceXZ = forceDirection.normalized * forcePerSecond;
        var steepSlopeForceXYZ  = steepSlopeForceXZ;
        steepSlopeForceXYZ.y += forceYPerSecond;
        velocityCache.AddToExternalVelocity(steepSlopeForceXYZ);
    }
    private void SetSubState(SubStates newSubState)  
    {
        // The stored normal is reset only when coming from None. Switching between OnSteepSlope
        // and AfterSteepSlope keeps it.
        if (mSubState == SubStates.None)
        {
            mMostRecentValidSteepSlopeNormal = Vector3.up;
        }


        switch (newSubState)
        {
            case SubStates.None:
                // RAPID VELOCITY CHANGE - 3D DETECTION (for 3d input stick only) - straight into another state, but with ~ completely different ~ velocities?  How did this happen?
                // 08.07.2018 - here is where we hit Y=1 vertically, on the edge that we can hop off - you need to reduce your XZ velocity, significantly, as this "bad state situation" is to blame for "beaming instantly away".
                var velocityXZ = velocityCache.GetVelocityXZ();
                velocityXZ = Vector3.ClampMagnitude(velocityXZ, OnExitVelocityMagnitudeClamp);
                velocityCache.SetVelocityXZ(velocityXZ);
                break;

            case SubStates.AfterSteepSlope:
                // Re-armed every time AfterSteepSlope is entered, so bouncing back onto the slope
                // restarts the full delay.
                mAfterSteepSlopeCountdown = AfterSteepSlopeDuration;
                break;
        }

        mSubState = newSubState;
    }
}
