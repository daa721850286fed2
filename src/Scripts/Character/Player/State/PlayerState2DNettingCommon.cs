/*
 * Shared setup and per-frame logic for the 2D netting states, as a plain serializable object.
 * MyStart must run first, because every other method reads mPlayerLogic or mNettingTracker.
 * StateEnterCheck switches the player to four-way, gravity-free climbing with zeroed velocity and
 * pushes the speed and lerp sets; StateExitCheck restores defaults and pops them. Both skip their
 * work when the other side of the transition also has the Is2DNetting flag, so moving between
 * netting states keeps the setup. StateUpdate derives animation parameters from actual position
 * change, and StateFixedUpdate clamps velocity to the netting bounds.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState2DNettingCommon
{
    /// <summary>
    /// Rate at which mAnimMoveDirection lerps toward the measured direction. The next value
    /// replaces it when either axis changes sign.
    /// </summary>
    public float MotionAnimationLerpSpeed = 5f;
    public float MotionAnimationLerpSpeedChangeDirection = 7.5f;
    /// <summary>
    /// Used only by IsMoveActivated with the downward check enabled: a Y velocity of -3 is
    /// rejected, while -9 passes.
    /// </summary>
    public float MinVelocityYAllowGrabThreshold = -7f;
    /// <summary>
    /// With no stick input, a measured speed below this shows the idle netting animation.
    /// </summary>
    public float IdleSpeedThresholdNoStickInput = 0.1f;

    public DevBool IsDPadRejectionUpLoggingEnabled;
    public DevBool IsDPadRejectionLeftRightLoggingEnabled;
    /// <summary>
    /// SpeedSet and LerpSet are pushed in StateEnterCheck and popped in StateExitCheck, so each
    /// netting session must both enter and exit through those checks.
    /// </summary>
    public SpeedSet SpeedSet;
    public PlayerLerpSet LerpSet;
    
    /// <summary>
    /// The deadzone below is passed to CalculateDynamicJumpStats by GetState2DJumpEnterJumpStats.
    /// </summary>
    [Header("Jump from Netting")]
    public float JumpFromNettingHorizontalBoostDeadzone = 0.4f;

    [Header("Move Activation")]
    public float FromGroundedActivateMoveMinimumUpPressDuration = 0.2f;
    public float FromMovingUpActivateMoveMinimumUpPressDuration = 0.25f;
    public DevBool IsActivateMoveRejectionLoggingEnabled;
    /// <summary>
    /// After an airborne entry, movement input stays off for this long. CanExitNetting returns
    /// false until the countdown reaches zero.
    /// </summary>
    public float EnterFromAirWaitDuration = 0.25f;

    [Header("Other")]
    public float CeilingTolerance = 0.1f;
    public float NoReturnDuration = 0.25f;
    
    PlayerLogic mPlayerLogic;
    NettingTracker mNettingTracker;
    /// <summary>
    /// Greater than zero only during the wait after an airborne entry. StateExitCheck zeroes it,
    /// because a later grounded entry does not reset it.
    /// </summary>
    float mEnterFromAirWaitCountdown = 0;
    /// <summary>
    /// Position at the previous StateUpdate; StateUpdate derives the frame's velocity from it.
    /// </summary>
    Vector3 mPreviousPosition;
    /// <summary>
    /// Smoothed direction fed to the netting motion animation parameters. It is reset to zero on
    /// entry and whenever the idle animation is chosen.
    /// </summary>
    Vector3 mAnimMoveDirection;

    /// <summary>
    /// Set on every full entry, then read and cleared by TrySetGroundedFromNetting, together with
    /// mLastStickXDirection.
    /// </summary>
    bool mUsedNetting = false;
    float mLastStickXDirection = 0f;

    /// <summary>
    /// The events are allocated once and the same instances are dispatched on every entry and exit.
    /// </summary>
    EnterNettingEvent mEnterNettingEvent = new EnterNettingEvent();
    ExitNettingEvent mExitNettingEvent = new ExitNettingEvent();

    public void StateEnterCheck(CharState sourceCharState, CharState enteringCharState)
    {
        // The source may be null, which runs the full setup. The entering state must be a
        // PlayerState, or the cast throws.
        var callingState = (PlayerState)sourceCharState;
        var currentState = (PlayerState)enteringCharState;
        //If we're not transitioning to and from the NettingMotion state, the netting logic should persist as nothing should have changed.
        if (callingState != null && callingState.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.Is2DNetting))
            return;

        currentState.squash.SetSquashMode(PlayerSquash.SquashMode.Off);
        currentState.inputStore.MoveStick.SetStickState(InputStickXZ.InputStickState.HorizontalVerticaDeadzone);
        currentState.motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.Mode2DFourWay);
        currentState.lerpSets.SetCurrentMoveLerpVertical(currentState.lerpSets.LerpVerticalMotion2DNetting);
        currentState.lerpSets.Push(LerpSet);
        currentState.speedSets.Push(SpeedSet);
        // Ground detection switches to a simple sphere cast with StickToGround off. StateExitCheck
        // restores both.
        currentState.ground.SetOverrideMode(PlayerGround.OverrideModes.SimpleSphereCast);
        currentState.ground.StickToGround = false;
        currentState.rotate.SetMode(PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw);
        // The target yaw is set to 0. TrySetGroundedFromNetting treats a yaw of exactly 0 as still
        // unset and replaces it from the last stick X.
        currentState.rotate.SetTargetYaw(0f);
        // The netting tracker becomes the surface detector until StateExitCheck restores
        // groundTracker.
        currentState.MyObjectSurfaceTracker.SetObjectSurfaceDetector(mNettingTracker);
        currentState.motion.MotionY.SetMode(PlayerMotionY.Modes.NoGravity);
        // Incoming momentum is dropped. Seeding mPreviousPosition keeps the first StateUpdate from
        // measuring movement against a stale position.
        currentState.velocityCache.ForceSetVelocity(Vector3.zero);
        mPreviousPosition = mPlayerLogic.transform.position;
        mAnimMoveDirection = Vector3.zero;

        mPlayerLogic.MyPlayerTongue.InterruptTongue();
        // The tongue stays blocked for the whole netting session and is released in
        // StateExitCheck.
        mPlayerLogic.MyPlayerTongue.ExternalPreventTongueOut(true);

        // An airborne entry disables input calculation until the countdown ends. A grounded entry
        // enables four-way movement at once.
        if (!currentState.ground.IsGrounded)
        {
            mEnterFromAirWaitCountdown = EnterFromAirWaitDuration;
            currentState.motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.ModeNoInputCalculation);
        }
        else
        {
            EnablePlayerMovement();
        }

        mUsedNetting = true;
        mPlayerLogic.MyObjectEventDispatcher.Dispatch<EnterNettingEvent>(mEnterNettingEvent);
        
        
    }

    /// <summary>
    /// Skips teardown when the destination is null or is itself a netting state, so the setup
    /// persists into it.
    /// </summary>
    public void StateExitCheck(CharState destinationCharState, CharState exitingCharState )
    {
        var callingState = (PlayerState)destinationCharState;
        var currentState = (PlayerState)exitingCharState;
        
        //If we're transitioning to or from the NettingMotion state, the netting logic should persist.
        if (callingState == null || callingState.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.Is2DNetting))
            return;
        
        currentState.ground.StickToGround = true;
        currentState.ground.SetOverrideMode(PlayerGround.OverrideModes.None);
        currentState.speedSets.Pop(SpeedSet);
        currentState.lerpSets.Pop(LerpSet);
        currentState.lerpSets.SetCurrentMoveLerpVerticalDefault();
        currentState.velocityCache.ClearAxisClampingBounds();
        currentState.inputStore.MoveStick.SetStickState(InputStickXZ.InputStickState.Input2D);
        currentState.motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.Mode2DDefault);
        currentState.motion.MotionY.SetMode(PlayerMotionY.Modes.WithGravity);

        // A throw in progress is flagged to end. The zero-length crossfade then switches the
        // animator to the no-netting throw override state.
        if (currentState.states.Common.CommonCarry.IsThrowing())
        {
            currentState.states.Common.CommonCarry.SetThrowEndFlag();
        }
        currentState.animationTransition.CrossFadeInFixedTime(PlayerAnimationHash.AnimatorState2DThrowNettingOverrideNone, 0);

        currentState.squash.SetSquashMode(PlayerSquash.SquashMode.DefaultMainPlayer);
        currentState.rotate.SetMode(PlayerRotate.Modes.Mode2DDefault);
        currentState.MyObjectSurfaceTracker.SetObjectSurfaceDetector(currentState.groundTracker);

        mEnterFromAirWaitCountdown = 0f;
        
        mPlayerLogic.MyPlayerTongue.ExternalPreventTongueOut(false);
        mPlayerLogic.MyObjectEventDispatcher.Dispatch<ExitNettingEvent>(mExitNettingEvent);
    }

    public void StateUpdate(CharState state)
    {
        var currentState = state as PlayerState;
        // Outside the netting area nothing runs, including the air-wait countdown and the
        // mPreviousPosition update.
        if (!mNettingTracker.IsInNettingArea())
            return;
        
        if (mEnterFromAirWaitCountdown > 0)
        {
            // Movement is enabled once the countdown helper reports reaching zero.
            if (MoveMath.CountdownToZero(ref mEnterFromAirWaitCountdown))
            {
                EnablePlayerMovement();
            }
        }

        var deltaTime = Time.deltaTime;

        var animator = mPlayerLogic.MyPlayerXFModels.GetAnimatorCurrent();

        // We subtract the externally applied velocity so that the output velocity isn't actually based on it.
        // This is just so that we account for being carried around by something like `can of worms`.
        var movement = (deltaTime != 0f) ? (mPlayerLogic.transform.position - mPreviousPosition) / deltaTime : Vector3.zero;
        movement -= mPlayerLogic.VelocityCache.GetPreviouslyAppliedExternalVelocity();
        var normalized = movement;
        // Axes under 0.5 units per second snap to 0 to ignore small drift. Example: movement (0.3,
        // 2, 0) becomes (0, 2, 0), with magnitude 2.
        normalized.x = Mathf.Abs(normalized.x) < 0.5f ? 0 : normalized.x;
        normalized.y = Mathf.Abs(normalized.y) < 0.5f ? 0 : normalized.y;
        float magnitude = normalized.magnitude;
        PlayerAnimationHash.ParameterSpeedMultiplier.SetFloat(animator, magnitude);
        
        var currentInput = mPlayerLogic.InputStore.MoveStick.InputVectorXZCameraAdjusted;
        // True when the stick vector is zero and the latest stick history entry shows no change.
        var isInputActive = currentInput.IsZero() && mPlayerLogic.InputStore.MoveStick.StickHistory.GetLatestItem().DeltaMagnitude == 0f;
        var isNettingVelocityClamped = mPlayerLogic.VelocityCache.IsVelocityClampedToZeroByClampingBounds(0.0225f);
        // Idle is chosen when there is no measured movement, when there is no input and the speed
        // is below the threshold, or when the bounds clamp velocity to zero.
        if (movement.IsZero() || (isInputActive && magnitude < IdleSpeedThresholdNoStickInput) || isNettingVelocityClamped)
        {
            PlayerAnimationHash.Parameter2DNettingIdle.SetBool(animator, true);
            mAnimMoveDirection = Vector3.zero;
        }
        else
        {
            // If both axes snapped to 0 while movement was non-zero, the magnitude is 0. In that
            // case the animator keeps its previous netting values.
            if (magnitude != 0)
            {
                normalized /= magnitude;
                float lerpSpeed = MotionAnimationLerpSpeed;
                // Mathf.Sign(0) is 1, so moving left from a zero direction also counts as a change
                // and uses the faster lerp speed.
                if (Mathf.Sign(mAnimMoveDirection.x) != Mathf.Sign(normalized.x) || Mathf.Sign(mAnimMoveDirection.y) != Mathf.Sign(normalized.y))
                {
                    lerpSpeed = MotionAnimationLerpSpeedChangeDirection;
                }
                // At 60 fps with a speed of 5, each frame moves about 0.08 of the way toward the
                // new direction.
                mAnimMoveDirection = Vector3.Lerp(mAnimMoveDirection, normalized, lerpSpeed * deltaTime);
                PlayerAnimationHash.Parameter2DNettingIdle.SetBool(animator, false);
                PlayerAnimationHash.Parameter2DNettingMotionX.SetFloat(animator, mAnimMoveDirection.x);
                PlayerAnimationHash.Parameter2DNettingMotionY.SetFloat(animator, mAnimMoveDirection.y);
            }
        }

        if (currentInput.x != 0.0f)
        {
            // Only non-zero stick X is kept, so the last real horizontal intent survives until
            // TrySetGroundedFromNetting.
            mLastStickXDirection = currentInput.x;
        }

        mPreviousPosition = mPlayerLogic.transform.position;

        // Carry update while on netting allows throwing and dropping, but not picking.
        currentState.statesCommon.CommonCarry.StateUpdate(currentState, CarryBehaviourFlag.CanThrow|CarryBehaviourFlag.CanDrop);
    }

    /// <summary>
    /// Faces the last stick X only if netting was used and the target yaw is still 0. With no stick
    /// X ever, Mathf.Sign(0) gives +X. Both flags are cleared either way.
    /// </summary>
    public void TrySetGroundedFromNetting(bool setRotation = true)
    {
        if(mUsedNetting)
        {
            if(setRotation && mPlayerLogic.Rotate.GetTargetYawDeg() == 0f)
            {
                mPlayerLogic.Rotate.SetTargetYawFromDirection2D(Mathf.Sign(mLastStickXDirection));
            }
        }
        mUsedNetting = false;
        mLastStickXDirection = 0f;
    }
    
    public void StateFixedUpdate()
    {
        // With no bounds, the previously set clamping bounds stay in place; StateExitCheck clears
        // them.
        if (mNettingTracker.NettingBounds.Count == 0)
        {
            return;
        }
        
        mPlayerLogic.VelocityCache.SetAxisClampingBounds(mNettingTracker.NettingBounds);
    }

    public void MyStart(PlayerLogic playerLogic)
    {
        mPlayerLogic = playerLogic;
        // This requires a NettingTracker on the player or its children, since later methods
        // dereference it without checking.
        mNettingTracker = mPlayerLogic.GetComponentInChildren<NettingTracker>();
    }

    public bool IsMoveActivated(bool isCheckForMovingDownwardsEnabled = false)
    {
        if (isCheckForMovingDownwardsEnabled && mPlayerLogic.VelocityCache.GetVelocityY() > MinVelocityYAllowGrabThreshold)
        {
            return false;
        }

        if (!IsInNettingArea())
        {
            return false;
        }
        
        return mPlayerLogic.InputStore.EnterClimb2D.isHeld;
    }

    public bool IsInNettingArea()
    {
        return mNettingTracker.IsInNettingArea();
    }

    void EnablePlayerMovement()
    {
        mPlayerLogic.Motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.Mode2DFourWay);
    }

    public bool CanExitNetting()
    {
        // False only during the wait after an airborne entry.
        return mEnterFromAirWaitCountdown <= 0;
    }

    public void GetState2DJumpEnterJumpStats(ref PlayerJumpStatsSets.PlayerJumpStats outJumpStats)
    {
        var jumpStats = mPlayerLogic.JumpStatSets.L2DJumpFromNetting;
        mPlayerLogic.States.State2DJump.CalculateDynamicJumpStats(jumpStats, ref outJumpStats, JumpFromNettingHorizontalBoostDeadzone);
    }
}
