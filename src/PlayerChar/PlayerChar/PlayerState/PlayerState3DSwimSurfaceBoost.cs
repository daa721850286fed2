using System;
using UnityEngine;

//===============================================================================
// SWIMSURFACEBOOST STATE
//===============================================================================


[Serializable]
public class PlayerState3DSwimSurfaceBoost : PlayerState
{
    public SpeedSet SpeedSet;       // 60
    public PlayerLerpSet LerpSet;

    [Tooltip("This is the swimming configuration used as this state is entered")]
    public CapsuleControllerConfig SwimmingConfig;      // 1a.5 5.7 1.5 5.5


    // Boost - Fast movement underwater
    [Header("Boost - Fast movement underwater")]
    [Space(height: 15.0f)]

    [Tooltip("The speed when boosting.")]
    public float SwimSpeedBoosting = 55.0f;
    [Tooltip("The delay before thrusting.")]
    public float BoostPreThrustDuration = 0.36f;
    [Tooltip("The duration of the thrust (from when the thrust was started)")]
    public float BoostActiveThrustDuration = 0.40f;
    [Tooltip("The duration whilst the player input is ignored (from when the thrust was started)")]
    public float BoostActiveThrustInputIgnoredDuration = 0.20f;
    [Tooltip("Even a tiny movement of the stick won't move the player less than this speed.")]
    public float SwimSpeedSlowest = 5.0f;

    [Space(height: 15.0f)]

    [Tooltip("This limits the absolute maximum possible speed through water")]
    public float SwimSpeedMaxLimit = 55.0f;     // 55 - above the largest speed but above X (moving forward and down)
    [Header("Swim speed")]
    public DevBool IsScreenLoggingPercentSpeedCalculation;


    // ANIMATION
    private UnityEngine.Animator mAnimator;
    /// <summary>
    /// The stick state from before entry, restored when input returns and again on exit.
    /// </summary>
    private InputStickXZ.InputStickState mCachedStickState;
    private const string animationEventQualifier2DSwimUnderwaterMotionEnd = "2DSwimUnderwaterMotionEnd";
    private PlayerAnimationEventHandler mPlayerAnimationEventHandler;


    /// <summary>
    /// Timeline with the defaults: the pre-thrust delay runs for 0.36s. After it, thrust lasts
    /// 0.40s (to 0.76s) and input stays ignored for 0.20s (to 0.56s).
    /// </summary>
    private float mBoostPreThrustCountdown;
    private float mBoostActiveThrustCountdown;
    private float mBoostActiveThrustInputIgnoredCountdown;

    private Vector3 mBoostDirection;


    public override void StateEnter(CharState fromState)
    {
        states.Common.Common3DSwimSurface.StateEnterCheck(fromState, this);

        // ANIMATION
        // Start immediately and not on a delay.  The animation was delayed a few frames, otherwise.
        mAnimator = MyPlayerXFModels.GetAnimatorCurrent();
        PlayerAnimationHash.ParameterAnimationSubStateSwimUnderwater.SetInt(mAnimator, (int)PlayerState3DSwimSurfaceCommon.AnimationSubStates.Goto3DSwimUnderwaterBoost);
        mPlayerAnimationEventHandler = MyPlayerXFModels.GetPlayerAnimationEventHandlerCurrent();  


        // Speeds, Lerps and Physics settings
        lerpSets.Push(LerpSet);
        speedSets.Push(this.SpeedSet);

        // PHYSICS Modifiers
        MyCapsuleController.SetTargetConfig(SwimmingConfig);

        // Effects
        mBoostPreThrustCountdown = BoostPreThrustDuration;
        mBoostActiveThrustCountdown = BoostActiveThrustDuration;
        mBoostActiveThrustInputIgnoredCountdown = BoostActiveThrustInputIgnoredDuration;
        playerFX.StartWaterRippleFX();
        playerFX.StartUnderwaterFX();

        // Cache input and setup passthrough
        CalculateInitialDirection();


        // !!!!!!! IMPORTANT

        // (1) STOP GROUND MOTIONS - due to the way this state operates on faster speeds - lots of increased ground exiting (as tolerance is not > ) so stop input passthrough to ground.
        ground.SetOverrideMode(PlayerGround.OverrideModes.SimpleSphereCast);
        // SAVE LAST input FIRST
        mCachedStickState = logic.InputStore.MoveStick.GetStickState();
        // Replaced only after the boost direction has been read from the camera-adjusted stick and
        // the old state has been cached.
        logic.InputStore.MoveStick.SetStickState(InputStickXZ.InputStickState.Default);


        // !!!!!!!! IMPORTANT.
        // (2) - LOOK IN THE RIGHT DIRECTION - toward the swim surface rather than into the wall
        rotate.SetMode(PlayerRotate.Modes.ModeYawRotateTowardsTarget);

        // (3) - apply it manually, as we delay by having it off above
        ApplyInitialDirection();
    }
    public override void StateUpdate()
    {
        states.Common.Common3DSwimSurface.StateUpdate(this);

        var ignoreInputState1 = true;
        // Input is forced to the boost direction for the whole pre-thrust delay, not just while
        // thrusting.
        if (mBoostPreThrustCountdown == 0.0f)
        {
            // If you only joust up and down you get this issue - input is NORMAL when boosting on.
            if (MoveMath.CountdownToZero(ref mBoostActiveThrustInputIgnoredCountdown))
            {
                // This only happens once, after the thrust has ended.                
                logic.InputStore.MoveStick.SetStickState(mCachedStickState);        // State 2
                // swap back to moving type
                rotate.SetMode(PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick);
            }
            // Stays true until the ignore countdown reaches zero, which only starts once the
            // pre-thrust countdown is zero.
            ignoreInputState1 = mBoostActiveThrustInputIgnoredCountdown > 0.0f;
        }
        if (ignoreInputState1)
        {
            // Overwriting the stick every Update keeps motion and rotation locked to
            // mBoostDirection.
            ForcePlayerInputToMaximumExtent();
        }

        // This jump check runs only after the input override above, and in the same frame.
        if (jump.isJumpTriggered())
        {
            // Return to "Jump from the water" if you can...
            if (states.Common.Common3DSwimSurface.CanJumpOutOfWater())
            {
                stateLogic.SetState(states.State3DJump);
            }
        }

        // WATER
        if (!MyWaterStateMonitor.IsPaddlingRequired())
        {
            // Paddling is required here. If not, change state off.
            stateLogic.SetState(states.State3DIdle);
        }
        else
        {
            // ANIMATION
            if (mPlayerAnimationEventHandler.IsEndFlagSet(animationEventQualifier2DSwimUnderwaterMotionEnd))
            {
                // The boost ends on the animation end event, not on the thrust countdown.
                stateLogic.SetState(states.Common.Common3DSwimSurface.GetState3DIdleOrMotion());
            }
        }

        // Tick FX - Update water movement across the player in LateUpdate() - the player is guaranteed to have moved which is required for this.
        playerFX.UpdateWaterRippleFX();
    }
    public override void StateFixedUpdate()
    {
        // Thrust timing ticks in FixedUpdate while input timing ticks in Update, so the two can
        // drift by a frame.
        MoveMath.CountdownToZero(ref mBoostPreThrustCountdown);

        if (mBoostPreThrustCountdown == 0.0f)
        {
            // Main thrust (cache, as the countdown resets)
            MoveMath.CountdownToZero(ref mBoostActiveThrustCountdown);
            // Scale is only ever 0 or 1. After the thrust ends, no motion is added and only
            // existing velocity remains.
            var scaleMotionPercent = mBoostActiveThrustCountdown > 0.0f ? 1.0f : 0.0f;
            FixedUpdateMotionBasedOnCurrentRotationAndStickExtent(scaleMotionPercent, true);
        }
    }
    public override void StateExit(CharState intoState)
    {
        // Exit restores everything set on entry: sets, capsule config, FX, ground override, stick
        // state and rotation mode.
        velocityCache.ClearAxisClampingBounds();

        lerpSets.Pop(LerpSet);
        speedSets.Pop(this.SpeedSet);
        MyCapsuleController.SetTargetConfigDefault();
        playerFX.EndWaterRippleFX();
        playerFX.UnderwaterFXSetEmissionRate(0.0f);

        // (1) STOP GROUND MOTIONS - due to the way this state operates on faster speeds - lots of increased ground exiting (as tolerance is not > ) so stop input passthrough to ground.
        ground.SetOverrideMode(PlayerGround.OverrideModes.None);

        // #2 - End of unusual input behaviour
        logic.InputStore.MoveStick.SetStickState(mCachedStickState);       // Revert from whatever input state we had cached when this state was entered
                                                                           // #3 - Nullify Lock rotation
        rotate.SetMode(PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick);

        states.Common.Common3DSwimSurface.StateExitCheck(intoState, this);
    }


    private void CalculateInitialDirection()
    {
        // Take the stick input as the FIRST pressed value (regardless of hold state in this state)
        mBoostDirection = inputStore.MoveStick.InputVectorXZCameraAdjusted.normalized;

        // If we have NO input direction, then recreate from the player.
        if (mBoostDirection.sqrMagnitude == 0.0f)
        {
            mBoostDirection = rotate.GetForwardVector();
        }
    }
    private void ApplyInitialDirection()
    {
        // Where this is looking for this inputted direction
        var targetRotation = Quaternion.LookRotation(mBoostDirection, Vector3.up);

        // Because this is append rotation as opposed to If this is LOOK - its a GIMBAL LOCK problem going on with the look at techniques.
        var yRot = targetRotation.eulerAngles.y;

        // This is the same method of rotation used in ModeYawRotateTowardsTargetFromXZStick
        rotate.SetTargetYaw(yRot);
    }
    private void ForcePlayerInputToMaximumExtent()
    {
        // Always full speed when boosting
        inputStore.MoveStick.InputVectorXZCameraAdjusted = mBoostDirection;
    }


    private void FixedUpdateMotionBasedOnCurrentRotationAndStickExtent(float scaleMotionPercent, bool isBoosting)
    {
        // Based on a motion scale of... if you're still firing, this will be >0
        var motionScaleZeroToOne = 1.0f;
        motionScaleZeroToOne *= scaleMotionPercent;      		// Thrust down only at a speed (not while thrusting upwards)

        // If you have no active motion we can skip all of this and leave no motion.
        float swimSpeedActual;
        // A scale of 0 skips the speed mapping and adds no motion.
        if (motionScaleZeroToOne == 0.0f)
        {
            swimSpeedActual = 0.0f;
        }
        else
        {
            var swimSpeedMaxLimit = SwimSpeedBoosting;     // Dont breach the boosting speed
            swimSpeedActual = MoveMath.MapClamped(motionScaleZeroToOne, 0.0f, 1.0f, SwimSpeedSlowest,		// A speed above 0 to prevent oddness
                                             swimSpeedMaxLimit);
        }

        // HISTORY - instead of using an external system for this, I just pick off the stick vector and stick extent to use for this state.
        var motion = mBoostDirection * (swimSpeedActual * Time.deltaTime);

        // Sorts out the maximum possible speed in the water...
        var velocityCurrent = velocityCache.GetVelocity();
        // The limit applies to the full 3D velocity. Vertical speed counts toward
        // SwimSpeedMaxLimit even though only XZ is changed.
        var velocityTarget = velocityCurrent + motion;
        // If we're going too fast?  You  WILL breach the maximum speed - GUARANTEED. - if you wrote it with forcing "==" only.
        if (velocityTarget.sqrMagnitude > (SwimSpeedMaxLimit * SwimSpeedMaxLimit))
        {
            // With a limit of 55, a velocity of 54.5 plus a step of 55*0.02=1.1 would reach 55.6,
            // so it is scaled back to exactly 55.
            velocityTarget = velocityTarget.normalized * SwimSpeedMaxLimit;
        }

        var velocityDelta = velocityTarget - velocityCurrent;
        // The boost never changes vertical velocity. Vertical motion is left to the water motion
        // mode.
        velocityDelta.y = 0.0f;
        velocityCache.AddToVelocity(velocityDelta);
    }
}
