/*
 * Runs a grounded 2D skid turn. On entry it snaps facing to the current horizontal velocity,
 * records that sign, and puts the tongue into reverse mode. It also pushes its own speed and lerp
 * sets, which StateExit pops in reverse order. Each update classifies the stick against the
 * recorded direction and checks crouch, jump, swim, fall and freefall exits in priority order.
 * Only then, after a minimum duration, does it leave for idle or motion.
 * TryEnterSkidTurnOnDirectionChange is the public entry test: it switches into this state when
 * grounded input opposes fast horizontal travel.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState2DMotionSkidTurn : PlayerState
{
    [Tooltip("Will remain in the skid for this minimum time (avoiding glitching).")]
    public float InStateMinDuration = 0.3f;

    [Tooltip("Must be travelling at least this fast to qualify for a skid turn.")]
    public float EnterSkidTurnMinSpeedThreshold = 10.01f;

    // We want the reverse animation to play later. There's a perfect reverse next to grabbing an object so we want to delay it's entry.
    public float RestartTongueOnEntryThreshold = 0.1f;

    public DevBool IsLoggingPlayerIdleOrMotionStateChangeReason;
    public SpeedSet SpeedSet;
    public PlayerLerpSet LerpSet;

    /// <summary>
    /// Sign (+1 or -1) of the faced X direction captured at entry. GetPlayerIntention and
    /// TrySetIdleOrMotion compare against it for the rest of the state.
    /// </summary>
    float mEnteringSkidFacingDirection;
    /// <summary>
    /// Seconds since StateEnter. It is reset there and accumulated at the start of each
    /// StateUpdate.
    /// </summary>
    float mInStateUpdateDuration;

    /// <summary>
    /// Classification of the stick's X input relative to mEnteringSkidFacingDirection, recomputed
    /// on demand by GetPlayerIntention.
    /// </summary>
    enum PlayerIntention
    {
        StoppingAsNoInput,
        PullingAgainstTheSkidDirection,
        PushingWithTheSkidDirection,
    }

    public override void StateEnter(CharState fromState)
    {
        states.Common.Common2DMain.StateEnterCheck(fromState, this);
        StateEnterStartDefaultAnimation(fromState, this);
        states.State2DMotion.FallIntoLandLerpSetOverrideCheck(fromState as PlayerState);

        {
            // The tongue is interrupted before its mode changes, so a tongue already in flight
            // does not continue under the reverse mode.
            logic.MyPlayerTongue.InterruptTongue();
            logic.MyPlayerTongue.SetTongueMode(PlayerTongue.TongueMode.ReverseDirection);
        
            // A pickup press within the last 0.1 s restarts the pickup, as long as nothing is
            // held, so it plays in the reverse direction.
            if (inputStore.Pickup.IsPressedDownRecently(RestartTongueOnEntryThreshold))
            {
                if (!logic.MyPlayerThrow.Item)
                {
                    logic.MyPlayerTongue.StartTonguePickup();
                }
            }
        }

        {
            // Unity's Mathf.Sign returns 1 for 0, so zero X velocity faces +X. Facing follows the
            // skid's travel direction, not the stick.
            rotate.SetTargetAndCurrentYawFromDirection2D(Mathf.Sign(velocityCache.GetVelocityX()));
            mEnteringSkidFacingDirection = rotate.GetSignOfFacedDirection2DInX();
            // This rotate mode keeps the facing fixed at the yaw set above for the whole skid;
            // StateExit restores Mode2DDefault.
            rotate.SetMode(PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw);
        }

        // These pushes must be matched by the pops in StateExit, or the sets would stay on their
        // stacks after leaving.
        speedSets.Push(SpeedSet);
        lerpSets.Push(LerpSet);

        mInStateUpdateDuration = 0;
    }

    public override void StateUpdate()
    {
        mInStateUpdateDuration += Time.deltaTime;

        states.Common.Common2DMain.StateUpdate();

        // If we drop the speed set early (pull the stick in the opposite direction) we get a weird tongue lerp issue.
        // So we instead check for this case and set a modified tongue params to stop this happening.
        var intentionUpdate = GetPlayerIntention();
        // Intention is computed once per update and reused below. Unless the player pulls against
        // the skid, the fast-return tongue params are re-applied each frame. StateExit clears this
        // override by passing null.
        if (intentionUpdate != PlayerIntention.PullingAgainstTheSkidDirection)
            logic.MyPlayerTongue.SetOverrideTongueParams(logic.MyPlayerTongue.TongueParams2DFastReturn);

        // The branches are in priority order, so at most one of these transitions is requested per
        // update.
        if (states.State2DCrouch.logic.Headroom.IsAvailableHeadroomLimited())
        {
            stateLogic.SetState(states.State2DCrouch);
        }
        else if (jump.isJumpTriggered())
        {
            stateLogic.SetState(states.State2DJump);
        }
        else if (statesCommon.Common2DSwimUnderwater.IsUnderwaterDepthIndicatingSwimEnter())
        {
            stateLogic.SetState(GetPlayerState2DSwimUnderwaterIdle());
        }
        else if(states.State2DFall.IsFallRequired())
        { 
           stateLogic.SetState(states.State2DFall);
        }
        else if (!states.State2DFreefall.TryEnterState()
                && (intentionUpdate == PlayerIntention.PullingAgainstTheSkidDirection
                    || !logic.MyPlayerTongue.IsTonguePickupActive())
                && mInStateUpdateDuration > InStateMinDuration)
        {
            // Reached only when freefall was not entered. The player must also be pulling against
            // the skid or have no tongue pickup running, and the minimum duration must have
            // passed. Because of short-circuiting, TryEnterState is evaluated whenever the earlier
            // branches fail.
            TrySetIdleOrMotion();
        }

        // Carry logic runs every update, even after a transition was requested above, with picking
        // and throwing allowed.
        states.Common.CommonCarry.StateUpdate(this, CarryBehaviourFlag.CanPick|CarryBehaviourFlag.CanThrow);

        // Throwing while pulling against the skid flips the facing to the opposite sign and goes
        // to idle. This can override a transition requested earlier in the same update.
        if (states.Common.CommonCarry.IsThrowing() && intentionUpdate == PlayerIntention.PullingAgainstTheSkidDirection)
        {
            // Flick the rotation in the opposite direction.
            rotate.SetTargetAndCurrentYawFromDirection2D(-rotate.GetSignOfFacedDirection2DInX());
            stateLogic.SetState(states.State2DIdle);
        }

        states.Common.CommonLayleeThrow.StateUpdate(this);
    }

    public override void StateFixedUpdate()
    {
        base.StateFixedUpdate();

        if (statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions())
        {
            return;
        }
    }

    public override void StateExit(CharState intoState)
    {
        // Pops run in the reverse of the push order in StateEnter.
        lerpSets.Pop(LerpSet);
        speedSets.Pop(SpeedSet);

        logic.MyPlayerTongue.SetTongueMode(PlayerTongue.TongueMode.Default);
        logic.MyPlayerTongue.SetOverrideTongueParams(null);

        rotate.SetMode(PlayerRotate.Modes.Mode2DDefault);

        states.Common.Common2DMain.StateExitCheck(intoState, this);
    }

    /// <summary>
    /// Any non-zero stick X counts as input. Example: entering while skidding right records +1; a
    /// stick resolving to -1 gives PullingAgainstTheSkidDirection, and one resolving to +1 gives
    /// PushingWithTheSkidDirection.
    /// </summary>
    PlayerIntention GetPlayerIntention()
    {
        if (inputStore.MoveStick.InputVectorXZCameraAdjusted.x == 0)
        {
            return PlayerIntention.StoppingAsNoInput;
        }

        {
            // The helper takes direction from the stick first, falling back to velocity and then
            // rotation. The result is compared directly with the recorded entry sign.
            var playerFacingDirection = PlayerStateHelper.Calculate2DDirectionFromStickElseFromVelocityElseFromRotation(this);
            if (playerFacingDirection != mEnteringSkidFacingDirection)
            {
                return PlayerIntention.PullingAgainstTheSkidDirection;
            }
        }

        return PlayerIntention.PushingWithTheSkidDirection;
    }

    /// <summary>
    /// Returns true only when it requested a state change. With no input it waits until the idle
    /// zone asks for static idle. When pulling against the skid it waits for the velocity to
    /// reverse. When pushing with the skid it returns to motion immediately.
    /// </summary>
    bool TrySetIdleOrMotion()
    {
        var wantedMotionZone = states.State2DIdle.CalculateWantedMotionZone();
        var skidVelocity = velocityCache.GetVelocityX();

        switch (GetPlayerIntention())
        {
            case PlayerIntention.StoppingAsNoInput:
            {
                if (wantedMotionZone == PlayerState2DIdle.MotionZones.WantToStopSoEnterStaticIdle)
                {
                    if (IsLoggingPlayerIdleOrMotionStateChangeReason)
                    {
                        logger.LogWarning(
                                $"2DMotionSkidTurn[{frame.CurrentFrameNumber}]: No x input, idle zone = {wantedMotionZone}. Set Idle.",
                                logger.LoggingLevelVerbose);
                    }

                    stateLogic.SetState(states.State2DIdle);
                    return true;
                }

                break;
            }

            case PlayerIntention.PullingAgainstTheSkidDirection:
            {
                // Example: entry direction +1 and X velocity -0.2 give sign -1, so the player goes
                // to motion. A velocity of exactly 0 gives sign 1 and keeps the skid going.
                if (Mathf.Sign(skidVelocity) != mEnteringSkidFacingDirection)
                {
                    if (IsLoggingPlayerIdleOrMotionStateChangeReason)
                    {
                        logger.LogWarning(
                                $"2DMotionSkidTurn[{frame.CurrentFrameNumber}]: We're pulling against the skid direction, and the player has finished travelling in that direction. Set motion.",
                                logger.LoggingLevelVerbose);
                    }

                    // We've stopped in the skidded direction - now set to the opposite direction.
                    stateLogic.SetState(states.State2DMotion);
                    return true;
                }

                break;
            }

            case PlayerIntention.PushingWithTheSkidDirection:
            {
                // We're pushing with the skid. We're back at motion so now just go back to what we were doing.
                stateLogic.SetState(states.State2DMotion);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Example: XZ velocity (12,0,0) has a squared length of 144, which is at least 100.2. Stick X
    /// of -0.5 then has the opposite sign to the velocity, so the skid turn is entered. A velocity
    /// of (8,0,0) gives 64 and returns false.
    /// </summary>
    bool TryEnterSkidTurn(float speedThreshold)
    {
        if (!ground.IsGrounded)
            return false;

        var magnitudeSqr = velocityCache.GetVelocityXZ().sqrMagnitude;

        // Comparing squared values avoids taking a square root of the velocity.
        if (magnitudeSqr < Mathf.Pow(speedThreshold, 2f))
            return false;

        var inputX = inputStore.MoveStick.InputVectorXZCameraAdjusted.x;

        if (inputX == 0)
            return false;

        var inputSign = Mathf.Sign(inputX);
        var velocitySign = Mathf.Sign(velocityCache.GetVelocityX());

        if (inputSign != velocitySign)
        {
            stateLogic.SetState(states.State2DMotionSkidTurn);
            return true;
        }

        return false;
    }

    public bool TryEnterSkidTurnOnDirectionChange()
    {
        return TryEnterSkidTurn(EnterSkidTurnMinSpeedThreshold);
    }
    
    bool IsPlayerWantingToChangeDirection2D()
    {
        var inputX = inputStore.MoveStick.InputVectorXZCameraAdjusted.x;

        if (inputX == 0)
            return false;

        var inputSign = Mathf.Sign(inputX);
        var direction = rotate.GetSignOfFacedDirection2DInX();

        if (inputSign != direction)
            return true;

        return false;
    }
}
