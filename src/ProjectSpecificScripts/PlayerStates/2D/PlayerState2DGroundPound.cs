/*
 * Ground pound for 2D play, built on the shared ground pound base. This class supplies 2D gravity,
 * follow-up states, rotate modes and rigidbody constraints. The base calls the overridden hooks to
 * choose swim, roll attack, slip slope or landing exits, and this class adds the shared 2D
 * fixed-update transitions after the base step.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerState2DGroundPound : PlayerStateGroundPoundCommon
{
    protected override PlayerGravitySet StateGravitySet => gravitySets.Gravity2DGroundPound;
    protected override PlayerState MotionState => GetPlayerState2DIdleOrMotion();
    protected override PlayerState IdleState => states.State2DIdle;
    protected override PlayerState FallState => states.State2DFall;
    protected override PlayerState ReboundState => states.State2DGroundPoundRebound;
    protected override PlayerRotate.Modes RotateMode => PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw;

    /// <summary>
    /// Keeps Z position frozen for the 2D plane and leaves only yaw rotation free.
    /// </summary>
    protected override RigidbodyConstraints DefaultRigidbodyConstraints =>
        RigidbodyConstraints.FreezePositionZ |
        RigidbodyConstraints.FreezeRotationX |
        RigidbodyConstraints.FreezeRotationZ;

    /// <summary>
    /// The move-down set also freezes X position and yaw, so the pound drops straight down without
    /// drifting or turning.
    /// </summary>
    protected override RigidbodyConstraints MoveDownRigidbodyConstraints =>
        RigidbodyConstraints.FreezePositionZ |
        RigidbodyConstraints.FreezeRotationX |
        RigidbodyConstraints.FreezeRotationY |
        RigidbodyConstraints.FreezeRotationZ |
        RigidbodyConstraints.FreezePositionX;

    protected override bool IsChargedGroundPoundAbilityEnabled => 
        logic.MyPlayerAsk.GetPlayerSettingGroundPoundChargeable();

    public override void StateFixedUpdate()
    {
        base.StateFixedUpdate();

        if (statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions())
        {
            return;
        }
    }

    protected override bool TryEnterSwimState()
    {
        // Switches to underwater swim only when the water depth indicates a swim enter.
        if (statesCommon.Common2DSwimUnderwater.IsUnderwaterDepthIndicatingSwimEnter())
        {
            stateLogic.SetState(GetPlayerState2DSwimUnderwaterIdle());
            return true;
        }

        return false;
    }

    /// <summary>
    /// Freezing yaw uses the mode that stops setting target yaw, and unfreezing returns to the 2D
    /// default mode.
    /// </summary>
    protected override void RotateYawFreeze(bool isFreezeEnabled)
    {
        if (isFreezeEnabled)
        {
            rotate.SetMode(PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw);
        }
        else
        {
            rotate.SetMode(PlayerRotate.Modes.Mode2DDefault);
        }
    }
    protected override void CommonMainStateEnterCheck(CharState fromState)
    {
        states.Common.Common2DMain.StateEnterCheck(fromState, this);
    }

    protected override void CommonMainStateExitCheck(CharState intoState)
    {
        states.Common.Common2DMain.StateExitCheck(intoState, this);
    }

    protected override bool IdleStateIsMoveSpeedIndicatingMotion()
    {
        return states.State2DIdle.IsConsideredMovingEnoughToSwitchOutOfIdle();
    }

    protected override bool TryEnterRollAttackBoostedFromGroundPound()
    {
        return states.State2DRollAttack.TryEnter2DRollAttackBoostedFromGroundPound(WasMostRecentGroundPoundCharged);
    }

    protected override bool TryEnterSlipSlopeFromGroundPound()
    {
        PlayerState2DSlipSlope playerState2DSlipSlope = states.State2DSlipSlope;

        // Returns before touching velocity when speed or surface angle rule out a slide.
        if (playerState2DSlipSlope.IsValidSpeedOrSurfaceAngleForSlide() == false)
        {
            return false;
        }

        // Example: a move-down velocity of (0,-20,0) projected onto a 45-degree downhill gives
        // (10,-10,0), length about 14.1. That vector is then clamped to MaxSpeed, so a MaxSpeed of
        // 10 shortens it to length 10.
        Vector3 velocityAfterPound = new Vector3(0, VelocityPoundMoveDown, 0);
        Vector3 downhillDirection = ground.GetDownhillDirection2D(Vector3.zero);
        Vector3 velocityAfterPoundProjectedOnDownhill = Vector3.Project(velocityAfterPound, downhillDirection);
        Vector3 velocityToSetOnSlipSlopeEnter = Vector3.ClampMagnitude(velocityAfterPoundProjectedOnDownhill, playerState2DSlipSlope.SpeedSet.MaxSpeed);

        velocityCache.SetVelocity(velocityToSetOnSlipSlopeEnter);
        playerState2DSlipSlope.EnterStateLockedIn();
        return true;
    }
}
