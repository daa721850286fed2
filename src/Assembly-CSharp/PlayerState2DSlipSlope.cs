/*
 * Slides the player down slopes in 2D, either because the crouch button is held or because a steep
 * enough slip surface forces the slide. Entry overrides input, pushes speed and lerp sets, shrinks
 * the capsule to the crouch shape and decides whether the player is locked in; fixed updates push
 * input toward downhill and tilt the model to the ground. Exit pops the sets in reverse order and
 * restores rotation, input, animation and capsule. TryEnterState and EnterStateLockedIn let other
 * states enter it, with the lock flag passed through a one-shot field.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState2DSlipSlope : PlayerState
{
    public SpeedSet SpeedSet;
    public PlayerLerpSet LerpSet;

    /// <summary>
    /// One-shot flag set by EnterStateLockedIn just before SetState; StateEnter consumes it and
    /// clears it.
    /// </summary>
    private bool mStateParamLockedInState;
    /// <summary>
    /// While locked, releasing crouch does not end the slide; only stopping with crouch released or
    /// leaving the ground does.
    /// </summary>
    private bool mLockedInState;

    public override void StateEnter(CharState fromState)
    {
        this.statesCommon.Common2DMain.StateEnterCheck(fromState, this);

        this.motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.ModeUseXZInputOverride);
        // Input starts at zero and is replaced each fixed update with the downhill direction.
        this.motion.SetIdleInputXZOverride(Vector3.zero);
        this.rotate.SetMode(PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw);

        this.lerpSets.Push(LerpSet);
        this.speedSets.Push(this.SpeedSet);

        PlayerAnimationHash.ParameterState2DSlipSlopeTrigger.SetTrigger(this.MyPlayerXFModels.GetAnimatorCurrent());

        // The capsule moves to the crouch shape over 0.25, and StateExit restores the default.
        this.MyCapsuleController.SetTargetConfig(this.states.State2DCrouch.CrouchConfig, 0.25f);
        PlayerAnimationHash.ParameterAnimationSubStateCrouch.SetInt(this.MyPlayerXFModels.GetAnimatorCurrent(), 1);

        // Locked if the caller asked for it or if the surface already forces a slide at entry.
        this.mLockedInState = mStateParamLockedInState || IsObjectSurfaceForcingSlide();
        this.mStateParamLockedInState = false;
    }

    public override void StateUpdate()
    {
        bool canRise = !this.logic.Headroom.IsAvailableHeadroomLimited();
        // A jump is taken only when headroom is not limited.
        if (this.jump.isJumpTriggered(false)
            && canRise)
        {
            this.EnterJumpState();
            return;
        }

        if (this.MyWaterStateMonitor.IsPaddlingRequired())
        {
            this.stateLogic.SetState(this.states.State2DSwimUnderwaterV2Motion);
            return;
        }

        // Unlocked slides end as soon as crouch is released.
        if (this.mLockedInState == false && IsButtonPressed() == false)
        {
            this.stateLogic.SetState(this.GetPlayerState2DFallIdleOrMotion());
        }
        else if ((this.HasStoppedMoving() && (this.IsButtonPressed() == false))
                || this.groundTracker.IsGrounded() == false)
        {
            this.stateLogic.SetState(this.GetPlayerState2DFallIdleOrMotion());
        }
    }

    public override void StateFixedUpdate()
    {
        base.StateFixedUpdate();

        if (this.statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions())
        {
            return;
        }

        // Don't need to see it moving on flat surfaces
        if (Mathf.Approximately(this.ground.GetGroundedSlopeAngleDeg(), 0f))
        {
            // On flat ground the input stays zero, so no sliding motion is driven there.
            this.motion.SetIdleInputXZOverride(Vector3.zero);
        }
        else
        {
            this.motion.SetIdleInputXZOverride(this.GetInputDirectionVector());
        }

        this.UpdateRotationBasedOnGround();
    }

    public override void StateExit(CharState intoState)
    {
        this.speedSets.Pop(this.SpeedSet);
        this.lerpSets.Pop(LerpSet);

        rotate.ResetModelRootCurrentAndTargetPitch(0f);
        this.rotate.SetMode(PlayerRotate.Modes.Mode2DDefault);
        this.motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.Mode2DDefault);

        PlayerAnimationHash.ParameterState2DSlipSlopeTrigger.ResetTrigger(this.MyPlayerXFModels.GetAnimatorCurrent());
        PlayerAnimationHash.ParameterAnimationSubStateCrouch.SetInt(this.MyPlayerXFModels.GetAnimatorCurrent(), 0);

        this.MyCapsuleController.SetTargetConfigDefault();

        this.mLockedInState = false;

        this.statesCommon.Common2DMain.StateExitCheck(intoState, this);
    }

    private void EnterJumpState()
    {
        this.stateLogic.SetState(this.states.State2DJump);
    }

    private Vector3 GetInputDirectionVector()
    {
        Vector3 downhillOnFlatDirection = ground.GetDownhillDirection(velocityCache.GetVelocity());
        // Only the X sign is used; an X of exactly 0 counts as right.
        if (downhillOnFlatDirection.x >= 0f)
        {
            return Vector3.right;
        }
        else
        {
            return Vector3.left;
        }
    }

    /// <summary>
    /// Needs surface movement settings and ground contact, then either a speed at or above
    /// SlipSlopeMinSpeedTolerance or a slope at or above SlipSlopeAngleTolerance.
    /// </summary>
    public bool IsValidSpeedOrSurfaceAngleForSlide()
    {
        ObjectSurfaceMovementSettings settings = MyObjectSurfaceTracker.SurfaceMovementSettings;
        if (!settings)
        {
            return false;
        }

        if (!this.ground.IsGrounded)
        {
            return false;
        }

        float currentSpeedXZ = this.motion.GetCurrentFlattenedSpeedXZ();
        if (currentSpeedXZ >= settings.SlipSlopeMinSpeedTolerance)
        {
            return true;
        }

        float curentSlopeAngle = this.ground.GetGroundedSlopeAngleDeg();
        if (curentSlopeAngle >= settings.SlipSlopeAngleTolerance)
        {
            return true;
        }

        return false;
    }

    private bool IsObjectSurfaceForcingSlide(bool ignoreDirectionForForce = false)
    {
        ObjectSurfaceMovementSettings settings = MyObjectSurfaceTracker.SurfaceMovementSettings;
        if (!settings)
        {
            return false;
        }

        if (!this.ground.IsGrounded)
        {
            return false;
        }

        Vector3 downhillOnFlatDirection = ground.GetDownhillDirection(Vector3.zero);
        // Moving uphill (negative dot with downhill) blocks a forced slide unless the direction
        // check is ignored; zero velocity passes.
        if (!ignoreDirectionForForce && Vector3.Dot(downhillOnFlatDirection, this.motion.GetCurrentFlattenedVelocityXZ()) < 0f)
        {
            return false;
        }

        float slopeAngleDeg = ground.GetGroundedSlopeAngleDeg();
        // Forced only at or above ForceSlipSlopeAtAngle.
        return slopeAngleDeg >= settings.ForceSlipSlopeAtAngle;
    }

    private bool HasStoppedMoving()
    {
        return this.states.State2DIdle.IsConsideredMovingEnoughToSwitchIntoIdle();
    }

    private bool IsButtonPressed()
    {
        return this.inputStore.Crouch.isHeld;
    }

    public bool IsMoveActivated(bool ignoreDirectionForForce = false)
    {
        if (!this.IsValidSpeedOrSurfaceAngleForSlide())
        {
            return false;
        }

        // The slide activates when speed or angle allows it and either the surface forces it or
        // crouch is held.
        return this.IsObjectSurfaceForcingSlide(ignoreDirectionForForce) || this.IsButtonPressed();
    }

    public void EnterStateLockedIn()
    {
        this.mStateParamLockedInState = true;
        this.stateLogic.SetState(this);
    }

    public bool TryEnterState(bool ignoreDirectionForForce)
    {
        // A forced slide always enters locked in; otherwise entry needs IsMoveActivated, which at
        // this point means crouch must be held.
        if (IsObjectSurfaceForcingSlide(ignoreDirectionForForce))
        {
            this.EnterStateLockedIn();

            return true;
        }

        if (this.IsMoveActivated(ignoreDirectionForForce))
        {
            this.stateLogic.SetState(this);
            return true;
        }

        return false;
    }

    private void UpdateRotationBasedOnGround()
    {
        if (this.ground.IsGrounded)
        {
            Vector3 groundSlopedNormal = this.ground.GetGroundedNormal();

            float signOfFacedDirectionInX = rotate.GetSignOfFacedDirection2DInX();

            // The rotation axis flips with facing so the resulting pitch tilts the model the same
            // way relative to where it faces.
            Vector3 aroundAxis = signOfFacedDirectionInX >= 0f ? Vector3.forward : Vector3.back;

            // Signed angle from the ground normal to world up; on flat ground the normal equals up
            // and the pitch is 0.
            float angle = Vector3.SignedAngle(groundSlopedNormal, Vector3.up, aroundAxis);

            rotate.SetModelRootTargetPitchDeg(angle);
        }
        else
        {
            // Airborne, pitch snaps back to level at once.
            rotate.ResetModelRootCurrentAndTargetPitch(0f);
        }
    }
}
