/*
 * Keeps the player attached to a rope in 2D. Climbing runs through a one-dimensional linear
 * motion, and each late update the rope maps that scalar position to a world position and tilt.
 * StateEnter grabs the rope and switches motion, rotation, ground and input into rope modes. It
 * also starts an interpolator that blends the player from the grab point onto the rope.
 * StateUpdate handles climb speed, jumping or dropping off, and, on static ropes, a timed yaw
 * sweep for switching sides. StateExit restores the default modes, offsets and releases the
 * player, and reports the swing velocity to the shared rope helper.
 */
using UnityEngine;

/// <summary>
/// Possible Paths in: 2D Swinging Rope State.
/// </summary>
[System.Serializable]
public class PlayerState2DSwingingRopeMotion : PlayerState
{
    [Tooltip("The animator climb direction parameter will be zero if the velocity becomes lower than this value")]
    public float MinRopeSpeedTreatAsStopped = 3f;

    [Tooltip("The duration of the interpolation in seconds. This the duration assuming it travels from 0% to 100% (which can be affected by the below value)")]
    public float GrabOnInterpolationDuration = 0.3f;

    [Tooltip("The interpolation begins at this % way through the blend")]
    public float GrabOnInterpolationStartPercentage = 0.2f;

    [Tooltip("The 'into' grab animation will start to transition out into the 'grabbed onto rope' animation at this % way through the interpolation")]
    public float SwingRopeIntoEndPercent = 0.5f;

    [Tooltip("When the player leaves the rope, adjust the X offset by this amount to match the visuals")]
    public float LeaveRopeOffsetX = 0.65f;

    [Tooltip("Player can press jump this duration earlier and it will still register")]
    public float JumpRecentlyPressedDuration = 0.2f;

    [Tooltip("Threshold for stick input for dropping off ropes, 0 = left/right, 1 = holding directly down")]
    public float DropOffRopeStickDownThreshold = 0.8f;

    [Tooltip("Time while the player cant grab the rope after he has been knocked off")]
    public float KnockedOffTimeOut = 1f;

    [Tooltip("Angular deadzone for horizontal inputs to flattened to be wholely horizontal, (1 = left/right, 0 = up/down)")]
    public float FlattenStickHorizontalDeadzone = 0.85f;

    [Header("Regrab SPAM Delay")]
    [Tooltip("Only valid if you've recently regrabbed the same rope; in this case there's a small delay before you can jump again.")]
    public float RegrabSpamDelayBeforeAllowingJumpDuration = 0.2f;

    [Header("Shimmer")]
    [Tooltip("Offset shimmer position by current sliding velocity multiplied by this value")]
    public float SlideDownVelocityMultiplierShimmerOffset = 0.25f;

    [Tooltip("Minumun shimmer offset to apply when sliding down ropes")]
    public float SlideDownMinimumShimmerOffset = 1.5f;

    [Tooltip("Offset shimmer position by current climbing velocity multiplied by this value")]
    public float ClimbUpVelocityMultiplierShimmerOffset = 0.25f;

    [Tooltip("Minimum speed at which to update rope shimmering while climbing up/down ropes")]
    public float ShimmerSpeedThreshold = 0.25f;

    [Tooltip("The rate in seconds that a rope will shimmer when a player is moving on it")]
    public float ShimmerRate = 0.5f;

    [Header("Switch Sides")]
    public float SwitchSidesOverallDuration = 0.25f;
    public float SwitchSidesAnimationSpeedMultiplier = 0.6f;

    public DevBool IsScreenPrintingMoveSpeedEnabled;
    public DevBool IsLoggingSetMotionMode;

    public ClimbRopeSettings ClimbStaticRopeSettings;

    public ClimbRopeSettings ClimbNonStaticRopeSettings;

    /// <summary>
    /// World position on the rope from the previous late update. The swing velocity is derived from
    /// the difference between frames.
    /// </summary>
    private Vector3 mPreviousPosition;

    /// <summary>
    /// Seconds until the shimmer may be updated again. It is reset only when a shimmer actually
    /// fires.
    /// </summary>
    private float mShimmerMoveCountdown = 0f;

    /// <summary>
    /// Blends the player from where the grab started onto the rope. Its percentage also scales how
    /// much of the rope's tilt is applied to the player's rotation.
    /// </summary>
    private Interpolator mInitialGrabRope = new Interpolator();

    /// <summary>
    /// Climb direction from the previous frame (-1, 0 or 1), so the slide audio reacts only to
    /// changes.
    /// </summary>
    private int mPreviousRopeClimbDirection;

    /// <summary>
    /// Set in the late update when the position passed a rope extent. While it is set, the climb
    /// speed stays at zero until input points away from that end.
    /// </summary>
    private RopeEnd mAtRopeEnd = RopeEnd.None;

    private MotionMode mMotionMode = MotionMode.None;

    /// <summary>
    /// Yaw in degrees written into the override rotation. It is swept over time while switching
    /// sides.
    /// </summary>
    private float mFacingYaw;

    /// <summary>
    /// While this is above zero, jump input is ignored.
    /// </summary>
    private float mRegrabSpamDelayBeforeAllowingJumpCountdown;
    /// <summary>
    /// Caps the jump buffer, so a press made before entering the state is not counted.
    /// </summary>
    private float mInStateDuration; //Used for checking the jump button.
    /// <summary>
    /// Time.time of the last knock-off, checked by TryEnterSwingingRope.
    /// </summary>
    private float mLastTimeKnockedOff;

    /// <summary>
    /// Yaw that a side switch ends on. Outside a switch it equals mFacingYaw.
    /// </summary>
    private float mSwitchSidesFinalYaw;
    private float mSwitchSidesCountdown;

    /// <summary>
    /// Cached on entry for the sub-state parameters. Other methods fetch the current animator each
    /// time.
    /// </summary>
    private UnityEngine.Animator mAnimator;

    [System.Serializable]
    public class ClimbRopeSettings
    {
        [Header("Climbing Speed")]
        public SpeedSet ClimbSpeedUpwards;
        public SpeedSet ClimbSpeedDownwards;
        [Header("Animation Speed Mappers")]
        public MoveMath.Map UpRopeMoveSpeedToAnimSpeed;
        public MoveMath.Map DownRopeMoveSpeedToAnimSpeed;
    }

    private void AdjustPositionRotationOnLeavingRopeToMatchVisuals()
    {
        // Example: a faced sign of 1 with LeaveRopeOffsetX 0.65 moves the player -0.65 in x and
        // sets the yaw to face +1.
        var direction = rotate.GetSignOfFacedYaw2DInX(mFacingYaw);

        var horizontalOffset = new UnityEngine.Vector3(LeaveRopeOffsetX * -direction, 0f, 0f);

        var idealPosition = logic.transform.position + horizontalOffset;

        motion.ForceNewPositionAndResetInterpolation(idealPosition);

        rotate.SetTargetAndCurrentYawFromDirection2D(direction);
    }

    /// <summary>
    /// Integer values written to the ParameterAnimationSubStateSwingingRope animator parameter.
    /// </summary>
    private class AnimationSubStates
    {
        public const int None = 0;
        public const int Default = 1;
        public const int SwitchSides = 2;
    }

    /// <summary>
    /// A struct held in a field and changed in place through that field.
    /// </summary>
    private struct Interpolator
    {
        public float currentPercentage;
        private Vector3 mOriginalPosition;
        private float mTotalInterpolateDuration;

        public void Start(UnityEngine.Vector3 position, float totalInterpolateDuration, float initialPercentage)
        {
            currentPercentage = initialPercentage;
            mOriginalPosition = position;
            mTotalInterpolateDuration = totalInterpolateDuration;
        }

        public void Update()
        {
            // Example: starting at 0.2 with a duration of 0.3, each frame adds deltaTime / 0.3, so
            // the value reaches 1 after 0.24 seconds.
            currentPercentage = UnityEngine.Mathf.MoveTowards(currentPercentage, 1f, UnityEngine.Time.deltaTime / mTotalInterpolateDuration);
        }

        public UnityEngine.Vector3 GetPosition(UnityEngine.Vector3 idealPosition)
        {
            // Vector3.Lerp clamps the percentage to the 0–1 range.
            return UnityEngine.Vector3.Lerp(mOriginalPosition, idealPosition, currentPercentage);
        }
    }

    private enum MotionMode
    {
        None,
        Default,
        SwitchSides,
    }

    private enum RopeEnd
    {
        None,
        Top,
        Bottom
    }

    public override void StateEnter(CharState fromState)
    {
        // The shared checks run first, so the stored rope velocities are reset before this state
        // writes new ones.
        states.Common.Common2DMain.StateEnterCheck(fromState, this);
        states.Common.Common2DSwingingRope.StateEnterCheck(fromState, this);

        mAnimator = MyPlayerXFModels.GetAnimatorCurrent();

        PlayerAnimationHash.Parameter2DSwingingRopeIsIntoEnded.SetBool(mAnimator, false);

        StateEnterStartDefaultAnimation(fromState, this);

        inputStore.MoveStick.SetStickState(InputStickXZ.InputStickState.Clamp8WayDirectional);

        motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.ModeLinearInput);
        motion.SetMotionMode(PlayerMotion.MotionModes.ModeLinearMotionLateUpdate);
        ground.SetOverrideMode(PlayerGround.OverrideModes.SimpleSphereCast);
        rotate.SetMode(PlayerRotate.Modes.ModeOverrideTransformRotation);
        rotate.SetMirrorMode(PlayerRotate.MirrorModes.BlendToTargetYaw);
        joints.SetJointUpdateEnabled(false);

        // GrabRope returns the scalar position along the rope, which becomes the linear motion's
        // current position.
        var target = swingingRope.GrabRope();

        // A quick regrab of the same rope blocks jumping for
        // RegrabSpamDelayBeforeAllowingJumpDuration seconds.
        if (swingingRope.IsMostRecentGrabRegrabSpam())
        {
            mRegrabSpamDelayBeforeAllowingJumpCountdown = RegrabSpamDelayBeforeAllowingJumpDuration;
        }

        motion.MotionLinear.SetCurrentPosition(target);
        velocityCache.ResetVelocity();

        // Starts from the transform position before the player is moved onto the rope, so the
        // blend begins where the grab happened.
        mInitialGrabRope.Start(MyTransform.position, GrabOnInterpolationDuration, GrabOnInterpolationStartPercentage);

        mPreviousRopeClimbDirection = 0;
        mAtRopeEnd = RopeEnd.None;
        // Both yaws start equal, so TargetDirection matches the current facing until a side
        // switch.
        mFacingYaw = mSwitchSidesFinalYaw = rotate.GetTargetYawDeg();

        // Places the player on the rope right away and refreshes mPreviousPosition. The velocity
        // it reports comes from a stale previous position, so the next line overwrites it with
        // zero.
        UpdatePositionAndRotationOnRope();
        states.Common.Common2DSwingingRope.UpdateSwingingVelocity(Vector3.zero);

        mInStateDuration = 0f;
        // Resetting to None means a SwitchSides mode left over from an earlier visit does not run
        // the leave-SwitchSides branch in SetMotionMode.
        mMotionMode = MotionMode.None;

        SetMotionMode(MotionMode.Default);
        
    }

    public override void StateFixedUpdate()
    {
        base.StateFixedUpdate();

        // If a transition fired, this state is no longer active, so nothing more runs.
        if (statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions())
        {
            return;
        }
    }

    public override void StateExit(CharState intoState)
    {
        //Must run first so not fighting other update for rotation.
        rotate.SetOverrideTransformRotation(UnityEngine.Quaternion.identity);
        // Both the target rotation and the applied rotation are reset to identity.
        rotate.ForceOverrideTransformRotation(UnityEngine.Quaternion.identity);

        rotate.SetMode(PlayerRotate.Modes.Mode2DDefault);
        rotate.SetMirrorMode(PlayerRotate.MirrorModes.Default);

        // Only a player who is still holding the rope is offset and released.
        if (swingingRope.IsGrabbingRope())
        {
            AdjustPositionRotationOnLeavingRopeToMatchVisuals();
            swingingRope.ReleaseRope();
        }

        joints.SetJointUpdateEnabled(true);
        motion.SetMotionMode(PlayerMotion.MotionModes.ModeDefault);
        motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.Mode2DDefault);
        ground.SetOverrideMode(PlayerGround.OverrideModes.None);
        inputStore.MoveStick.SetStickState(InputStickXZ.InputStickState.Input2D);

        states.Common.CommonCarry.TryInterruptThrow();
        // A zero-length crossfade clears the rope-throw override animation immediately.
        animationTransition.CrossFadeInFixedTime(PlayerAnimationHash.AnimatorState2DThrowRopeOverrideNone, 0f, 0f);

        PlayerAnimationHash.ParameterAnimationSubStateSwingingRope.SetInt(mAnimator, AnimationSubStates.None);

        StopSlideAudio();

        // The shared exit checks run last, after the release, and copy the final swing velocity
        // into the exit velocity.
        states.Common.Common2DSwingingRope.StateExitCheck(intoState, this);
        states.Common.Common2DMain.StateExitCheck(intoState, this);
    }

    private void SetMotionMode(MotionMode newMotionMode)
    {
        if (newMotionMode != mMotionMode)
        {
            // Leaving a side switch snaps the facing to its final yaw and restores the default
            // animation sub-state.
            if (mMotionMode == MotionMode.SwitchSides)
            {
                mFacingYaw = mSwitchSidesFinalYaw;
                PlayerAnimationHash.ParameterAnimationSubStateSwingingRope.SetInt(mAnimator, AnimationSubStates.Default);
            }
        }

        switch (newMotionMode)
        {
            case MotionMode.None:
                {
                    break;
                }

            case MotionMode.Default:
                {
                    break;
                }
            case MotionMode.SwitchSides:
                {
                    var currentDir = rotate.GetSignOfFacedYaw2DInX(mFacingYaw);
                    // Example: a faced sign of 1 gives a new direction of -1.
                    var newDir = UnityEngine.Mathf.Sign(currentDir * -1f);

                    mSwitchSidesFinalYaw = rotate.GetYawFromDirection2D(newDir);
                    rotate.SetTargetYaw(mSwitchSidesFinalYaw);

                    mSwitchSidesCountdown = SwitchSidesOverallDuration;
                    PlayerAnimationHash.Parameter2DMirrorDirectionTurnBTBlend.SetFloat(mAnimator, currentDir);
                    // Example: 0.6 / 0.25 gives a turn animation speed multiplier of 2.4.
                    PlayerAnimationHash.Parameter2DTurnSpeedMultiplier.SetFloat(mAnimator, SwitchSidesAnimationSpeedMultiplier / SwitchSidesOverallDuration);
                    PlayerAnimationHash.ParameterAnimationSubStateSwingingRope.SetInt(mAnimator, AnimationSubStates.SwitchSides);
                    break;
                }
        }

        mMotionMode = newMotionMode;
    }

    public override void StateUpdate()
    {
        mInStateDuration += UnityEngine.Time.deltaTime;

        // The regrab countdown runs whatever the motion mode is.
        MoveMath.CountdownToZero(ref mRegrabSpamDelayBeforeAllowingJumpCountdown);

        switch (mMotionMode)
        {
            case MotionMode.Default:
                {
                    UpdateMotionDefault();
                    break;
                }

            case MotionMode.SwitchSides:
                {
                    UpdateMotionSwitchSides();
                    break;
                }
        }

        // Example: 0.05 seconds after entry the buffer is 0.05; from 0.2 seconds on it stays at
        // 0.2.
        var jumpBuffer = mInStateDuration > JumpRecentlyPressedDuration ? JumpRecentlyPressedDuration : mInStateDuration;

        //Enter jump.
        if (mRegrabSpamDelayBeforeAllowingJumpCountdown == 0f && inputStore.Jump.IsPressedDownRecently(jumpBuffer))
        {
            var inputVector = inputStore.MoveStick.InputVectorXZ;

            // The dot product with right is the x component. Above the deadzone, the input is
            // flattened into a horizontal vector of full length, so its z becomes zero and the
            // drop-off test below fails.
            if (UnityEngine.Mathf.Abs(UnityEngine.Vector3.Dot(inputVector, UnityEngine.Vector3.right)) > FlattenStickHorizontalDeadzone)
            {
                inputVector.x = inputVector.magnitude;
                inputVector.z = 0f;
            }

            // Dropping off needs the D-pad held down and the input's -z component above
            // DropOffRopeStickDownThreshold. Otherwise the jump request becomes a jump.
            if (inputStore.MoveStick.DPad.Down.IsHeld && UnityEngine.Vector3.Dot(inputVector, new UnityEngine.Vector3(0f, 0f, -1f)) > DropOffRopeStickDownThreshold)
            {
                stateLogic.SetState(states.State2DFall);
            }
            else
            {
                stateLogic.SetState(states.State2DJump);
            }
        } 
        else if (swingingRope.IsRopeStatic() )
        {
            //Priority request for switching sides if you push in the other direction, speed is irrelevant.
            var inputCameraAdjusted = inputStore.MoveStick.InputVectorXZCameraAdjusted;

            // Only input that is purely horizontal (z exactly zero) starts a switch, and never one
            // already in progress.
            if (mMotionMode != MotionMode.SwitchSides && inputCameraAdjusted.z == 0f && inputCameraAdjusted.x != 0f)
            {
                // Example: an input x of 1 gives -1. A switch starts only when the faced sign is
                // currently 1.
                var attemptNewDirection = UnityEngine.Mathf.Sign(inputCameraAdjusted.x * -1f);
                var currentDirection = rotate.GetSignOfFacedYaw2DInX(mFacingYaw);

                if (attemptNewDirection != currentDirection)
                {
                    SetMotionMode(MotionMode.SwitchSides);
                }
            }
        }

        // Carry and throw handling runs every frame, even on a frame that requested a state
        // change.
        statesCommon.CommonCarry.StateUpdate(this, CarryBehaviourFlag.CanThrow | CarryBehaviourFlag.CanDrop);
        statesCommon.CommonLayleeThrow.StateUpdate(this);
    }

    private void UpdateMotionSwitchSides()
    {
        MoveMath.CountdownToZero(ref mSwitchSidesCountdown);

        // A countdown equal to the full duration maps to the final yaw plus 180 (wrapped to
        // 0–360), and zero maps to the final yaw, so the facing sweeps half a turn.
        mFacingYaw = MoveMath.MapClamped(mSwitchSidesCountdown, 0f, SwitchSidesOverallDuration, mSwitchSidesFinalYaw, MoveMath.DegClamp0To360(mSwitchSidesFinalYaw + 180f));

        // When the countdown runs out, the mode returns to Default and the facing snaps to the
        // final yaw.
        if (mSwitchSidesCountdown == 0f)
        {
            SetMotionMode(MotionMode.Default);
        }
    }

    public float TargetDirection()
    {
        // Reads the final yaw, so during a switch it reports the side being turned toward.
        return rotate.GetSignOfFacedYaw2DInX(mSwitchSidesFinalYaw);
    }

    private void UpdateMotionDefault()
    {
        var axis = GetInputAxis();

        switch (mAtRopeEnd)
        {
            case RopeEnd.None:
                {
                    break;
                }

            // At the top end, only down input (axis below zero) clears the flag. At the bottom
            // end, only up input does.
            case RopeEnd.Top:
                {
                    if (axis < 0f)
                    {
                        mAtRopeEnd = RopeEnd.None;
                    }
                    break;
                }

            case RopeEnd.Bottom:
                {
                    if (axis > 0f)
                    {
                        mAtRopeEnd = RopeEnd.None;
                    }
                    break;
                }
        }

        var maxSpeed = GetMaxSpeedForDirection(axis);
        // Example: at the top end with up held, the axis is 1, the flag stays set, and the max
        // speed is 0.
        maxSpeed = mAtRopeEnd == RopeEnd.None ? maxSpeed : 0f;

        motion.MotionLinear.SetMaxSpeed(maxSpeed);

        var climbDirection = GetRopeClimbDirection();

        UpdateAnimatorRopeClimbDirection(climbDirection);
        UpdateAudioForClimbDirection(climbDirection);

        mPreviousRopeClimbDirection = climbDirection;
    }

    /// <summary>
    /// Positive target velocity returns -1, which drives the slide audio and the slide branch of
    /// the shimmer. Speeds below MinRopeSpeedTreatAsStopped (default 3) return 0.
    /// </summary>
    private int GetRopeClimbDirection()
    {
        var direction = motion.MotionLinear.GetTargetVelocity();

        if (UnityEngine.Mathf.Abs(direction) < MinRopeSpeedTreatAsStopped)
        {
            return 0;
        }

        return direction > 0f ? -1 : 1;
    }

    private float GetInputAxis()
    {
        // Up takes priority when both up and down are held.
        if (inputStore.MoveStick.DPad.Up.IsHeld)
        {
            return 1f;
        }
        else if (inputStore.MoveStick.DPad.Down.IsHeld)
        {
            return -1f;
        }

        return 0f;
    }

    private float GetMaxSpeedForDirection(float direction)
    {
        var climbSpeeds = !logic.SwingingRope.IsRopeStatic() ? ClimbNonStaticRopeSettings : ClimbStaticRopeSettings;

        if (direction > 0f)
        {
            return (climbSpeeds.ClimbSpeedUpwards).MaxSpeed;
        }
        else if (direction < 0f)
        {
            return (climbSpeeds.ClimbSpeedDownwards).MaxSpeed;
        }

        // With no input the max speed is 0, so the player stops climbing.
        return 0f;
    }

    private float GetAnimMultiplierForDirectionAndCurrentSpeed(float direction, float currentMoveSpeed)
    {
        var climbSpeeds = !logic.SwingingRope.IsRopeStatic() ? ClimbNonStaticRopeSettings : ClimbStaticRopeSettings;

        // A direction of 0 uses the upward mapper.
        if (direction >= 0f)
        {
            return (climbSpeeds.UpRopeMoveSpeedToAnimSpeed).MapClamped(currentMoveSpeed);
        }

        return (climbSpeeds.DownRopeMoveSpeedToAnimSpeed).MapClamped(currentMoveSpeed);
    }

    private void UpdateAnimatorRopeClimbDirection(int ropeClimbDirection)
    {
        var animator = MyPlayerXFModels.GetAnimatorCurrent();
        PlayerAnimationHash.Parameter2DSwingingRopeClimbDirection.SetInt(animator, ropeClimbDirection);

        var currentMoveSpeed = motion.MotionLinear.GetCurrentVelocity();

        // The mapper gets the absolute speed, so the direction is carried only by which mapper is
        // chosen.
        var animSpeedMultiplier = GetAnimMultiplierForDirectionAndCurrentSpeed(ropeClimbDirection, UnityEngine.Mathf.Abs(currentMoveSpeed));

        PlayerAnimationHash.ParameterSpeedMultiplier.SetFloat(animator, animSpeedMultiplier);
    }

    private void UpdateAudioForClimbDirection(int ropeClimbDirection)
    {
        // The audio only reacts when the climb direction changes.
        if (ropeClimbDirection == mPreviousRopeClimbDirection)
        {
            return;
        }

        // Example: a change from 0 to -1 starts the slide, -1 to 0 stops it, and 0 to 1 does
        // nothing.
        if (ropeClimbDirection < 0)
        {
            StartSlideAudio();
        }
        else if (mPreviousRopeClimbDirection < 0)
        {
            StopSlideAudio();
        }
    }

    void StartSlideAudio()
    {
        AudioEngine.PostEvent(AK.EVENTS.PLAY_PLYR_VINE_SLIDE, logic.gameObject);
    }

    void StopSlideAudio()
    {
        AudioEngine.PostEvent(AK.EVENTS.STOP_PLYR_VINE_SLIDE, logic.gameObject);
    }

    public override void StateLateUpdate()
    {
        UpdatePositionAndRotationOnRope();
    }

    public void UpdatePositionAndRotationOnRope()
    {
        swingingRope.GetRopeExtents(out var bottom, out var top);

        var position = motion.MotionLinear.GetCurrentPosition();

        // A position below the lower extent marks the Top end, and one above the upper extent
        // marks the Bottom end. The flag is recorded before the position is clamped.
        if (position < bottom)
        {
            mAtRopeEnd = RopeEnd.Top;
        }
        else if (position > top)
        {
            mAtRopeEnd = RopeEnd.Bottom;
        }

        motion.MotionLinear.ClampCurrentPosition(bottom, top);

        swingingRope.CalculatePositionAndRotation(position, out var playerPosition, out var rotation);
        swingingRope.SetRopeRigidity(position, false);

        // The shimmer is only considered once its countdown has reached zero.
        if (MoveMath.CountdownToZeroStatus(ref mShimmerMoveCountdown) <= 0)
        {
            var currentMoveSpeed = motion.MotionLinear.GetCurrentVelocity();

            if (Mathf.Abs(currentMoveSpeed) > ShimmerSpeedThreshold)
            {
                //Normalize the offset, important that it's relatively uniform between rope scales.
                var playerPositionOffset = 0f;

                if(currentMoveSpeed > 0f)
                {
                    // Example: at a speed of 4, the offset is max(1.5, 1) = 1.5; at a speed of 10,
                    // it is 2.5. Climbing with a negative speed gives a negative offset.
                    playerPositionOffset = Mathf.Max(SlideDownMinimumShimmerOffset, currentMoveSpeed * SlideDownVelocityMultiplierShimmerOffset);
                }
                else
                {
                    playerPositionOffset = currentMoveSpeed * ClimbUpVelocityMultiplierShimmerOffset;
                }
                // Example: position 3, offset 1.5 and top 9 give a shimmer position of 0.5.
                var finalShimmerPosition = (position + playerPositionOffset) / top;
                swingingRope.UpdateShimmer(finalShimmerPosition);
                mShimmerMoveCountdown = ShimmerRate;
            }
        }

        // The grab blend advances once per late update.
        mInitialGrabRope.Update();

        // Past SwingRopeIntoEndPercent, the animator is told the grab-on animation has ended.
        if (mInitialGrabRope.currentPercentage > SwingRopeIntoEndPercent)
        {
            var animator = MyPlayerXFModels.GetAnimatorCurrent();
            PlayerAnimationHash.Parameter2DSwingingRopeIsIntoEnded.SetBool(animator, true);
        }

        // Example: a yaw of 270 gives a DeltaAngle of 180, so the player faces left; a yaw of 90
        // gives 0, so the player faces right.
        var isPlayerFacedLeft = Mathf.DeltaAngle(mFacingYaw, 90f) > 90f;

        float zRotation;

        if (isPlayerFacedLeft)
        {
            var v = 0f;
            // Facing left keeps the rope's z angle as it is. Facing right negates it. Both results
            // are wrapped to the -180 to 180 range.
            zRotation = Mathf.DeltaAngle(v, rotation.eulerAngles.z);
        }
        else
        {
            zRotation = Mathf.DeltaAngle(rotation.eulerAngles.z, 0f);
        }

        rotate.Update2DMirroring();

        // The rope tilt is scaled by the grab percentage. At the 0.2 start only 20% of the tilt
        // shows, and the full tilt shows once the blend completes.
        var facingRotation = new Vector3(mInitialGrabRope.currentPercentage * zRotation, mFacingYaw, 0f);
        var faceRotate = UnityEngine.Quaternion.Euler(facingRotation);
        rotate.SetOverrideTransformRotation(faceRotate);

        // The blend moves from the grab start toward the live rope position, not a fixed point.
        var idealPosition = mInitialGrabRope.GetPosition(playerPosition);
        motion.ForceNewPositionAndResetInterpolation(idealPosition);

        var deltaTime = UnityEngine.Time.deltaTime;
        // The velocity uses the unblended rope position, and a zero deltaTime reports zero instead
        // of dividing.
        var velocity = deltaTime != 0f ? (playerPosition - mPreviousPosition) / deltaTime : Vector3.zero;

        states.Common.Common2DSwingingRope.UpdateSwingingVelocity(velocity);

        mPreviousPosition = playerPosition;
    }

    public bool TryEnterSwingingRope()
    {
        // Example: with a timeout of 1, a knock-off at time 10 blocks regrabbing until time 11.
        if (UnityEngine.Time.time - mLastTimeKnockedOff < KnockedOffTimeOut)
        {
            return false;
        }

        bool isStickHeldInPull = inputStore.EnterClimb2D.isHeld;

        // Holding the EnterClimb2D input is passed to the grab-distance check.
        if (swingingRope.IsCloseEnoughToGrabRope(isStickHeldInPull))
        {
            stateLogic.SetState(states.State2DSwingingRopeMotion);
            return true;
        }

        return false;
    }

    public void KnockOffFromRope()
    {
        logic.StateLogic.SetState(logic.States.State2DFall);
        // The knock-off time is what TryEnterSwingingRope compares against KnockedOffTimeOut.
        mLastTimeKnockedOff = UnityEngine.Time.time;
    }
}
