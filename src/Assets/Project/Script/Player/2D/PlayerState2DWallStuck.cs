/*
 * Sticks the player to a sticky wall: on entry they face the wall, get a sticky-wall gravity set
 * and a set downward velocity, then slide under gravity for InitialDelay seconds. Afterwards,
 * stick angle decides whether gravity applies and whether the boosted set replaces the normal one,
 * and holding away from the wall long enough drops into a fall. Fixed update leaves to fall when
 * the tracker is out of a sticky wall and to idle or motion when grounded; a jump leaves once the
 * cooldown passes or the stick points away.
 */
using System;
#pragma warning disable 0169

using UnityEngine;
using Rewired;

[Serializable]
public class PlayerState2DWallStuck : PlayerState
{
    [Header("Jump from Stuck")]
    public float JumpFromStuckSpeedMultiplier = 2f;
    public float InitialDelay = 1f;
    public float JumpCooldown = 1f;
    public float InitialYVelocity = -5f;
    public float GravityThresholdAngle;
    public float BoostThresholdAngle;

    public DevBool IsLoggingEnabled;

    private static readonly float sMinInputThreshold = 0.05f;
    private static readonly float sDeliberateFallTimeThreshold = 0.35f;
    /// <summary>
    /// Seconds the stick has been held away from the wall; exceeding sDeliberateFallTimeThreshold
    /// triggers a fall.
    /// </summary>
    private float mDeliberateFallDelay;
    /// <summary>
    /// Sign of the wall's X offset, so ±1; Mathf.Sign returns 1 for an offset of 0.
    /// </summary>
    private float mDirToPatchX;
    private float mStateEnterTime;
    private float mInitialDelay;

    /// <summary>
    /// Records which sticky set is on the stack so swaps and StateExit pop the right one.
    /// </summary>
    private bool mIsApplyingBoost;

    public override void StateStart()
    {
        base.StateStart();

        mStateEnterTime = 0;
    }

    public override void StateEnter(CharState fromState)
    {
        base.StateEnter(fromState);

        statesCommon.Common2DMain.StateEnterCheck(fromState, this);
        StateEnterStartDefaultAnimation(fromState, this, null);

        mDirToPatchX = GetDirectionToPatch();

        rotate.SetMode(PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw);
        motion.SetMotionMode(PlayerMotion.MotionModes.ModeXZLerpingDisabled);
        squash.SetSquashMode(PlayerSquash.SquashMode.Off);
        rotate.SetTargetYawFromDirection2D(mDirToPatchX);

        // Exactly one sticky set stays pushed while in this state; ApplyGravitySetBasedOnInput
        // swaps it and StateExit pops it.
        gravitySets.Push(gravitySets.Gravity2DStickyWall);

        // Y velocity is zeroed before InitialYVelocity is added, so entry speed is always exactly
        // that value, downward with the default -5.
        logic.VelocityCache.ResetVelocityY();
        logic.VelocityCache.AddToVelocity(Vector3.up * InitialYVelocity);

        mInitialDelay = InitialDelay;

        // Start time for the jump cooldown in IsOutOfJumpCooldownWindow.
        mStateEnterTime = Time.time;

        mIsApplyingBoost = false;

        logic.MyObjectEventDispatcher.Dispatch<EnterWallStuckEvent>();
    }

    public override void StateUpdate()
    {
        base.StateUpdate();

        if (jump.isJumpTriggered(true) && IsOutOfJumpCooldownWindow())
        {
            stateLogic.SetState(states.State2DJump);
        }
    }

    public override void StateFixedUpdate()
    {
        base.StateFixedUpdate();
        if (statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions())
            return;

        // During the initial delay gravity always applies and stick input is ignored.
        if (mInitialDelay > 0)
        {
            mInitialDelay -= Time.deltaTime;
            motion.MotionY.SetMode(PlayerMotionY.Modes.WithGravity);
        }
        else
        {
            UpdateMovement();
        }

        // Checked after movement each step, so losing the sticky wall takes priority over touching
        // ground.
        if (!logic.MyStickyWallTracker.IsInSticky)
            stateLogic.SetState(states.State2DFall);
        else if (ground.IsGrounded)
            stateLogic.SetState(GetPlayerState2DIdleOrMotion());
    }

    private void UpdateMovement()
    {
        Vector3 inputStickVector = inputStore.MoveStick.InputVectorXZCameraAdjusted;

        // Zero input counts as the wall's side, so a neutral stick also resets the deliberate-fall
        // timer.
        if (InSameAxisSide(inputStickVector.x, mDirToPatchX))
        {
            ResetDeliberateFall();
        }
        else
        {
            UpdateDeliberateFall(inputStickVector.x);
        }

        UpdateGravity();
    }

    private void ResetDeliberateFall()
    {
        mDeliberateFallDelay = 0;
    }

    private void UpdateDeliberateFall(float inputX)
    {
        if (Mathf.Abs(inputX) > Mathf.Epsilon)
        {
            // Accumulates only across consecutive steps held away; returning to neutral or toward
            // the wall resets it in UpdateMovement.
            mDeliberateFallDelay += Time.deltaTime;

            if (mDeliberateFallDelay > sDeliberateFallTimeThreshold)
                stateLogic.SetState(states.State2DFall);
        }
    }

    private void UpdateGravity()
    {
        if (IsGravityApplicable())
        {
            motion.MotionY.SetMode(PlayerMotionY.Modes.WithGravity);
            ApplyGravitySetBasedOnInput();
        }
        else
        {
            motion.MotionY.SetMode(PlayerMotionY.Modes.NoGravity);
        }
    }

    private void ApplyGravitySetBasedOnInput()
    {
        // A squared magnitude of 0.05 is a stick length of about 0.22; weaker input leaves the
        // current set in place.
        if (inputStore.MoveStick.InputVectorXZCameraAdjusted.sqrMagnitude <= sMinInputThreshold)
            return;

        // Each swap pops the set in use before pushing the other, so the stack holds one sticky
        // set at a time.
        if (IsBoostApplicable() && !mIsApplyingBoost)
        {
            mIsApplyingBoost = true;
            gravitySets.Pop(gravitySets.Gravity2DStickyWall);
            gravitySets.Push(gravitySets.Gravity2DStickyWallBoosted);
        }
        else if (!IsBoostApplicable() && mIsApplyingBoost)
        {
            mIsApplyingBoost = false;
            gravitySets.Pop(gravitySets.Gravity2DStickyWallBoosted);
            gravitySets.Push(gravitySets.Gravity2DStickyWall);
        }
    }

    private bool IsGravityApplicable()
    {
        return GetInputVerticalAngle() > GravityThresholdAngle;
    }

    private bool IsBoostApplicable()
    {
        return GetInputVerticalAngle() > BoostThresholdAngle;
    }

    private bool IsOutOfJumpCooldownWindow()
    {
        float inputDir = GetInputDirection();
        // A jump is allowed after JumpCooldown seconds, or at once when the stick points strictly
        // away from the wall.
        return (Time.time - mStateEnterTime > JumpCooldown) || !InSameAxisSide(inputDir, mDirToPatchX);
    }

    private bool InSameAxisSide(float a, float b)
    {
        // Zero lies on both sides, so a neutral input matches either direction.
        return (a <= 0 && b <= 0) ||
               (a >= 0 && b >= 0);
    }

    /// <summary>
    /// Requires a sticky wall, downward motion, stick not pointing away and the player's forward
    /// facing the active sticky.
    /// </summary>
    public bool IsStuck()
    {
        return logic.MyStickyWallTracker.IsInSticky &&
                logic.VelocityCache.GetVelocityY() < 0 &&
                InSameAxisSide(GetInputDirection(), GetDirectionToPatch()) &&
                IsPlayerFacingWall();
    }

    private bool IsPlayerFacingWall()
    {
        Vector3 v = logic.MyStickyWallTracker.ActiveSticky.transform.position - logic.transform.position;
        return Vector3.Dot(logic.transform.forward, v) > 0;
    }

    /// <summary>
    /// X is mirrored to positive, so left and right input match; the signed angle to +X about the
    /// down axis is positive only for negative Z input. For example (1,0,-1) gives 45 and (1,0,1)
    /// clamps to 0.
    /// </summary>
    private float GetInputVerticalAngle()
    {
        Vector3 cSpace = inputStore.MoveStick.InputVectorXZCameraAdjusted;
        cSpace.x = Mathf.Abs(cSpace.x);

        return Mathf.Clamp(Vector3.SignedAngle(cSpace, Vector3.right, Vector3.down), 0f, 45f);
    }

    public override void StateExit(CharState intoState)
    {
        rotate.SetMode(PlayerRotate.Modes.Mode2DDefault);
        motion.SetMotionMode(PlayerMotion.MotionModes.ModeDefault);
        motion.MotionY.SetMode(PlayerMotionY.Modes.WithGravity);
        squash.SetSquashMode(PlayerSquash.SquashMode.DefaultMainPlayer);

        // Pops whichever sticky set the boost flag says is currently pushed.
        gravitySets.Pop(!mIsApplyingBoost ? gravitySets.Gravity2DStickyWall : gravitySets.Gravity2DStickyWallBoosted);

        statesCommon.Common2DMain.StateExitCheck(intoState, this);

        logic.MyObjectEventDispatcher.Dispatch<ExitWallStuckEvent>();
    }

    private float GetDirectionToPatch()
    {
        Transform patchingWallT = logic.MyStickyWallTracker.ActiveSticky.transform;
        // The offset is measured from the sticky wall tracker's position, not the player's
        // transform.
        return Mathf.Sign((patchingWallT.transform.position - logic.MyStickyWallTracker.transform.position).x);
    }

    private float GetInputDirection()
    {
        return inputStore.MoveStick.InputVectorXZCameraAdjusted.x;
    }

    /// <summary>
    /// Jump stats for leaving the wall come from the L2DJumpFromWallStuck set, with the dynamic
    /// calculation passed 0.
    /// </summary>
    public void GetState2DJumpEnterJumpStats(ref PlayerJumpStatsSets.PlayerJumpStats outStats)
    {
        PlayerJumpStatsSets.PlayerJumpStats srcJumpStats = logic.JumpStatSets.L2DJumpFromWallStuck;
        logic.States.State2DJump.CalculateDynamicJumpStats(srcJumpStats, ref outStats, 0f);
    }
}
