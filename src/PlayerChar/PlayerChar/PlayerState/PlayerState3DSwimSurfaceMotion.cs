using System;
using UnityEngine;

//===============================================================================
// SWIMSURFACEMOTION STATE
//
// Motion Modes: 
// - ModeYawRotateTowardsTargetFromXZStick
// - SpeedSetXZMax (currently) - to be determined.
//===============================================================================

[Serializable]
public class PlayerState3DSwimSurfaceMotion : PlayerState
{
    public SpeedSet SpeedSet;       // 60
    public PlayerLerpSet LerpSet;

    [Tooltip("This is the swimming configuration used as this state is entered")]
    public CapsuleControllerConfig SwimmingConfig;      // 1a.5 5.7 1.5 5.5


    // ANIMATION
    private UnityEngine.Animator mAnimator;
    private InputStickXZ.InputStickState mCachedStickState;


    public override void StateEnter(CharState fromState)
    {
        states.Common.Common3DSwimSurface.StateEnterCheck(fromState, this);

        // ANIMATION
        // Enter immediately in Idle (as this is only AT the edge of the Water)
        var fromState1 = (PlayerState)fromState;
        mAnimator = MyPlayerXFModels.GetAnimatorCurrent();
        // Sets the motion sub-state before the early-entry check, so it applies even when coming
        // from idle.
        PlayerAnimationHash.ParameterAnimationSubStateSwimUnderwater.SetInt(mAnimator, PlayerState3DSwimSurfaceCommon.AnimationSubStates.Goto3DSwimSurfaceMotion);


        // EARLY ENTRY - immediately go into the idle state - if we come from a valid state (before this actual entering, effectively always)
        if (fromState1 != states.State3DSwimSurfaceIdle)
        {
            StateEnterStartDefaultAnimation(fromState, this);
        }


        // Speeds, Lerps and Physics settings
        lerpSets.Push(LerpSet);
        speedSets.Push(this.SpeedSet);


        // Cache input and setup passthrough
        MyCapsuleController.SetTargetConfig(SwimmingConfig);

        // Start particle effects
        playerFX.StartWaterRippleFX();
        playerFX.StartUnderwaterFX();


        // !!!!!!! IMPORTANT
        logic.RotationFaceLastInput.SetMode(PlayerRotationFaceLastInput.Modes.ModeDefault,
                                            PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick);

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
        else if (states.State3DSwimSurfaceIdle.IsConsideredMovingEnoughToSwitchIntoIdle())
        {
            // Uses the idle state's 3.2 threshold. Unlike idle's switch to motion, there is no
            // depth condition here.
            stateLogic.SetState(states.State3DSwimSurfaceIdle);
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

        // Face-last-input was enabled on entry and is disabled here.
        logic.RotationFaceLastInput.SetMode(PlayerRotationFaceLastInput.Modes.ModeDisabled,         // UNIT CONFIRMED - Still the nicest way to travel?!
                                           PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick);

        // (1) STOP GROUND MOTIONS - due to the way this state operates on faster speeds - lots of increased ground exiting (as tolerance is not > ) so stop input passthrough to ground.
        ground.SetOverrideMode(PlayerGround.OverrideModes.None);
        // SAVE LAST input FIRST
        logic.InputStore.MoveStick.SetStickState(mCachedStickState);


        // Runs last, so the jump surface snap happens after ground sticking has been turned back
        // on.
        states.Common.Common3DSwimSurface.StateExitCheck(intoState, this);
    }
}
