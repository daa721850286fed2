using System;
using UnityEngine;

//===============================================================================
// SWIMSURFACEIDLE STATE
//
// Motion Modes: 
// - ModeYawRotateTowardsTargetFromXZStick
// - SpeedSetXZMax (currently) - to be determined.
//===============================================================================

[Serializable]
public class PlayerState3DSwimSurfaceIdle : PlayerState
{
    public SpeedSet SpeedSet;       // 38
    public PlayerLerpSet LerpSet;

    [Tooltip("This is the swimming configuration used as this state is entered")]
    public CapsuleControllerConfig SwimmingConfig;      // 1a.5 5.7 1.5 5.5


    // ANIMATION
    private enum modes
    {
        Null,
        SwimmingUp,
        SwimmingIdle
    }
    private modes mMode;
    private UnityEngine.Animator mAnimator;
    private InputStickXZ.InputStickState mCachedStickState;

    /// <summary>
    /// The SetInt calls in this class use the sub-state values from PlayerState3DSwimSurfaceCommon.
    /// </summary>
    private class AnimationSubStates
    {
        public const int None = 0;
        public const int Goto3DSwimSurfaceIdle = 1;
        public const int Goto3DSwimUpToSurface = 2;
        // No Goto3DSwimSurfaceMotion because we'd be in move state.
    }

    [Header("Non-serialized!")]

    [Tooltip("Current velocity must be more than this to move out of Idle")]
    public float SwitchFromIdleCurrentVelocityThreshold = 35.0f;

    [Tooltip("Current velocity must be less than this to move into Idle")]
    public float SwitchIntoIdleCurrentVelocityThreshold = 3.20f;


    /// <summary>
    /// Null has no case here, so setting it only records the mode.
    /// </summary>
    private void SetMode(modes newMode)
    {
        switch (newMode)
        {
            // Also restarts the default animator transition, unlike SwimmingIdle.
            case modes.SwimmingUp:
                PlayerAnimationHash.ParameterAnimationSubStateSwimUnderwater.SetInt(
                    mAnimator, PlayerState3DSwimSurfaceCommon.AnimationSubStates.Goto3DSwimUpToSurface);
                // No available parameter here?
                DefaultAnimatorState.StartTransition(this, null);
                break;

            case modes.SwimmingIdle:
                PlayerAnimationHash.ParameterAnimationSubStateSwimUnderwater.SetInt(
                    mAnimator, PlayerState3DSwimSurfaceCommon.AnimationSubStates.Goto3DSwimSurfaceIdle);
                break;
        }

        mMode = newMode;
    }
    private void ModeUpdate()
    {
        switch (mMode)
        {
            // Both switches compare against Paddling. At Paddling or shallower the player idles,
            // and deeper the player swims up.
            case modes.SwimmingUp:
                // For this, we need to be deeper than "forcing back out" level
                if (MyWaterStateMonitor.IsMeasureSameOrShallowerThan(WaterDepth.DepthZone.Paddling))
                {
                    SetMode(modes.SwimmingIdle);
                }
                break;

            case modes.SwimmingIdle:
                // For this, we have to on the verge of needing to go back out.
                if (MyWaterStateMonitor.IsMeasureDeeperThan(WaterDepth.DepthZone.Paddling))
                {
                    SetMode(modes.SwimmingUp);
                }
                break;
        }
    }




    public override void StateEnter(CharState fromState)
    {
        states.Common.Common3DSwimSurface.StateEnterCheck(fromState, this);

		// ANIMATION
		var fromState1 = (PlayerState)fromState;

		// ANIM STATES - when entering, make sure we have an anim state going on...
		mAnimator = MyPlayerXFModels.GetAnimatorCurrent();
		// Cleared to None so a leftover boost or motion sub-state does not drive the animator.
		PlayerAnimationHash.ParameterAnimationSubStateSwimUnderwater.SetInt(mAnimator, PlayerState3DSwimSurfaceCommon.AnimationSubStates.None);


		// EARLY ENTRY - immediately go into the idle state - if we come from a valid state (before this actual entering, effectively always)
		if (fromState1 != states.State3DSwimSurfaceMotion)
		{
			StateEnterStartDefaultAnimation(fromState, this);
		}


		// WATER ENTER - Make a splash and start the appropriate on-enter animations!
		if (fromState1 != null && !fromState1.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.IsWaterSurface))
        {
            // Emit splash particle effect on being first entering state (as this state is used for recovery).
            playerFX.PlayWaterEnterSplashFX();
        }

        // UNIT 09_07 - changed underwater to a series of modes to refine this state in the final fine tuning passes
        // Without it having to have different animations, start state
        mMode = modes.Null;
        SetMode(modes.SwimmingIdle);


        // Speeds, Lerps and Physics settings
        lerpSets.Push(LerpSet);
        speedSets.Push(this.SpeedSet);


        // Cache input and setup passthrough
        MyCapsuleController.SetTargetConfig(SwimmingConfig);

        // Start particle effects
        playerFX.StartWaterRippleFX();
        playerFX.StartUnderwaterFX();


        // !!!!!!! IMPORTANT - uses slightly different motion.
        logic.RotationFaceLastInput.SetMode(PlayerRotationFaceLastInput.Modes.ModeDefault,         // UNIT CONFIRMED - Still the nicest way to travel?!
       /*#2*/                            PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick);	// perhaps considered input motion?  This makes diving more subtle! with look style more sensible

        // (1) STOP GROUND MOTIONS - due to the way this state operates on faster speeds - lots of increased ground exiting (as tolerance is not > ) so stop input passthrough to ground.
        ground.SetOverrideMode(PlayerGround.OverrideModes.SimpleSphereCast);
        // SAVE LAST input FIRST
        mCachedStickState = logic.InputStore.MoveStick.GetStickState();
        // The previous stick state is cached first, so exit can restore it.
        logic.InputStore.MoveStick.SetStickState(InputStickXZ.InputStickState.Default);
    }
    public override void StateUpdate()
    {
        states.Common.Common3DSwimSurface.StateUpdate(this);    // Must be called first
        ModeUpdate();

        // While jump is triggered, the paddling and boost checks are skipped for that frame, even
        // when the grace time blocks the jump.
        if (jump.isJumpTriggered())
        {
            // Return to "Jump from the water" if you can...
            if (states.Common.Common3DSwimSurface.CanJumpOutOfWater())
            {
                stateLogic.SetState(states.State3DJump);
            }
        }
        else
        {
            // WATER
            if (!MyWaterStateMonitor.IsPaddlingRequired())
            {
                // Paddling is required here. If not, change state off.
                stateLogic.SetState(states.State3DIdle);
            }
            else if (inputStore.BasicAttack.isPressedDown)
            {
                // Boost is reachable only while paddling is still required.
                stateLogic.SetState(states.State3DSwimSurfaceBoost);
            }
        }

        // Tick FX - Update water movement across the player in LateUpdate() - the player is guaranteed to have moved which is required for this.
        playerFX.UpdateWaterRippleFX();
    }
    public override void StateFixedUpdate()
    {
        states.Common.Common3DSwimSurface.StateFixedUpdate(this);

        // If we are trying to use surface swimming below the surface, revert to underwater approaches
        if (MyWaterStateMonitor.IsMeasureSameOrShallowerThan(WaterDepth.DepthZone.Wading))
        {
            // At Wading depth or shallower, this state falls out regardless of speed.
            stateLogic.SetState(GetPlayerState3DFallIdleOrMotion());
        }
        else if (MyWaterStateMonitor.IsMeasureSameOrShallowerThan(WaterDepth.DepthZone.HalfSubmerged) && IsConsideredMovingEnoughToSwitchFromIdle())
        {
            // Leaving idle needs both HalfSubmerged depth or shallower and speed above 35.
            stateLogic.SetState(states.State3DSwimSurfaceMotion);
        }
    }
    public override void StateExit(CharState intoState)
    {
        velocityCache.ClearAxisClampingBounds();

        lerpSets.Pop(LerpSet);
        speedSets.Pop(this.SpeedSet);
        MyCapsuleController.SetTargetConfigDefault();

        playerFX.EndWaterRippleFX();
        playerFX.UnderwaterFXSetEmissionRate(0.0f);


        // Face-last-input was enabled on entry and is disabled here. The rotate mode is the same
        // either way.
        logic.RotationFaceLastInput.SetMode(PlayerRotationFaceLastInput.Modes.ModeDisabled,         // UNIT CONFIRMED - Still the nicest way to travel?!
        /*#2*/                            PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick);	// perhaps considered input motion?  This makes diving more subtle! with look style more sensible

        // (1) STOP GROUND MOTIONS - due to the way this state operates on faster speeds - lots of increased ground exiting (as tolerance is not > ) so stop input passthrough to ground.
        ground.SetOverrideMode(PlayerGround.OverrideModes.None);
        // SAVE LAST input FIRST
        logic.InputStore.MoveStick.SetStickState(mCachedStickState);


        states.Common.Common3DSwimSurface.StateExitCheck(intoState, this);
    }


    private bool IsConsideredMovingEnoughToSwitchFromIdle()
    {
        return IsState3DVelocityOverSqrThreshold(SwitchFromIdleCurrentVelocityThreshold);
    }
    public bool IsConsideredMovingEnoughToSwitchIntoIdle()
    {
        // True at or below 3.2. This is also used by surface motion and by GetState3DIdleOrMotion.
        return !IsState3DVelocityOverSqrThreshold(SwitchIntoIdleCurrentVelocityThreshold);
    }
}
