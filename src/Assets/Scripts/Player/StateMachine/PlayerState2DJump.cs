/*
 * Runs the 2D jump state. On entry it picks jump stats based on the previous state and on optional
 * one-shot StateInputParameters. It hands those stats to the jump component and starts the jump
 * either at once or after InitDelay. Each Update then handles the delay, the underwater and
 * roll-attack grace timers and the boost cut-off, and finally hands falling to the shared fall
 * logic. Callers fill StateInput before switching here. StateEnter moves it into mStateInput and
 * clears the public field, so each parameter set applies to one entry only.
 */
using System;
using UnityEngine;
using Weedle;


[Serializable]
public class PlayerState2DJump : PlayerState
{
    /// <summary>
    /// One-shot settings a caller attaches before switching into the jump. They are consumed and
    /// cleared on the next StateEnter.
    /// </summary>
    public class StateInputParameters
    {
        public enum StateEntryModes
        {
            DefaultJump,

            // This state should support a grace period where if there's a roll attack,
            // we are in the unboosted form
            UseGracePeriodForRollAttack,
        }

        public StateEntryModes StateEntryMode;

        public float RollToJumpRollAttackGraceDuration;

        public bool IsJumpingFromUnderwater;

        public bool IsJumpingFromUnderwaterBoost;

        /// <summary>
        /// Read in StateEnter only when the previous state is State2DSwimUnderwaterV2Motion.
        /// isBoosting there selects the boosted underwater stats.
        /// </summary>
        public void SetJumpingFromUnderwater(bool isBoosting)
        {
            IsJumpingFromUnderwater = true;
            IsJumpingFromUnderwaterBoost = isBoosting;
        }

        /// <summary>
        /// Makes StateEnter start a roll attack and keep it for rollAttackGraceDuration seconds of
        /// the jump.
        /// </summary>
        public void SetupForRollAttackGracePeriod(float rollAttackGraceDuration)
        {
            StateEntryMode = StateEntryModes.UseGracePeriodForRollAttack;
            RollToJumpRollAttackGraceDuration = rollAttackGraceDuration;
        }
    }

    #region Public Fields

    public DevBool IsJumpBoostForceEnabled;

    public DevBool IsJumpVelocityLoggingEnabled;

    public DevBool IsJumpFromWaterSurfaceOffsetLoggingEnabled;

    #endregion

    #region Private Fields

    /// <summary>
    /// Only entries from underwater motion arm this timer. The timer is cleared early once the
    /// player starts moving downward.
    /// </summary>
    [Tooltip("Cannot re-enter underwater state until this amount of time has passed in the jump state")]
    public float NoUnderwaterGraceDuration = 0.25f;

    /// <summary>
    /// While this is nonzero, the fall update uses the NO_SWIM flags.
    /// </summary>
    private float mNoUnderwaterGraceCountdown;

    /// <summary>
    /// Copied from the dev toggle on every entry, then replaced by the boost choice when jumping
    /// from underwater. When true, releasing the jump button does not cut the boost.
    /// </summary>
    private bool mIsJumpBoostForceEnabled;

    /// <summary>
    /// Both flag sets are built once in StateStart. The NoSwim variant adds NO_SWIM to the default
    /// 2D flags.
    /// </summary>
    private PlayerStateFallCommon.UpdateFlags.Flags mFallUpdateFlags;
    private PlayerStateFallCommon.UpdateFlags.Flags mFallUpdateFlagsNoSwim;

    // If we entered here in a roll attack, we give the player a grace period
    // to still roll and not execute the rolled up stats
    private float mRollToJumpAttackGraceInJumpCountdown;

    #endregion

    #region Public Properties

    /// <summary>
    /// Seconds left before the jump actually starts. It is taken from the chosen stats' InitDelay.
    /// </summary>
    private float mJumpDelay;
    /// <summary>
    /// A single reusable stats object. Each entry copies fresh base stats into it before adjusting
    /// it.
    /// </summary>
    private PlayerJumpStatsSets.PlayerJumpStats mDynamicStats = new PlayerJumpStatsSets.PlayerJumpStats();

    [NonSerialized]
    public StateInputParameters StateInput;

    private StateInputParameters mStateInput;

    #endregion



    #region State

    public override void StateStart()
    {
        // The flag sets are built here once so the per-frame update only has to pick between them.
        mFallUpdateFlags = PlayerStateFallCommon.UpdateFlags.GetFlags(PlayerStateFallCommon.UpdateFlags.UpdateFlagsDefault2D);
        mFallUpdateFlagsNoSwim = PlayerStateFallCommon.UpdateFlags.GetFlags(mFallUpdateFlags, PlayerStateFallCommon.UpdateFlags.Flags.NO_SWIM);

        StateInput = null;
    }

    public override void StateEnter(CharState fromState)
    {
        // StateInput is taken and cleared first, so parameters left over from an earlier caller
        // cannot affect a later jump.
        mStateInput = StateInput;
        StateInput = null;

        PlayerAnimationHashItem animatorState = null;

        states.Common.Common2DMain.StateEnterCheck(fromState, this);
        states.Common.Common2DJumpOn.StateEnterCheck(fromState, this);



        states.Common.CommonFall.StateEnterCheck(this);

        mNoUnderwaterGraceCountdown = 0;

        mIsJumpBoostForceEnabled = IsJumpBoostForceEnabled;

        // L2DJump is the base. The branches below may overwrite it according to the previous
        // state.
        mDynamicStats.Copy(jumpStatsSets.L2DJump);



        // The cast expects every previous state to be a PlayerState.
        var previousState = (PlayerState) fromState;

        // The checks run in order: netting, then wall-stuck (which also sets the sticky wall-jump
        // animation), then swinging rope, then underwater motion. Only the first match adjusts the
        // stats.
        if (previousState.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.Is2DNetting))
        {
            states.Common.Common2DNetting.GetState2DJumpEnterJumpStats(ref mDynamicStats);
        }
        else if (previousState == states.State2DWallStuck)
        {
            animatorState = PlayerAnimationHash.AnimatorState2DStickyWallJump;
            states.State2DWallStuck.GetState2DJumpEnterJumpStats(ref mDynamicStats);
        }
        else if (previousState.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.Is2DSwingingRopeState))
        {
            states.Common.Common2DSwingingRope.State2DJumpEnterFromSwingingRopeState();
            states.Common.Common2DSwingingRope.GetState2DJumpEnterJumpStats(ref mDynamicStats);
        }
        else if (previousState == states.State2DSwimUnderwaterV2Motion)
        {
            mIsJumpBoostForceEnabled = mStateInput.IsJumpingFromUnderwaterBoost;
            if (mIsJumpBoostForceEnabled)
            {
                mDynamicStats.Copy(jumpStatsSets.L2DBoostFromUnderwater);
            }
            else
            {
                mDynamicStats.Copy(jumpStatsSets.L2DJumpFromUnderwater);
            }

            // The offset to the water surface is added to both heights as returned. For example,
            // with HeightNoBoost 3 and an offset of -1, the jump height becomes 2.
            float heightDeltaToWaterSurface = logic.MotionWater.GetOffsetFromWaterSurface();
            if (IsJumpFromWaterSurfaceOffsetLoggingEnabled)
            {
                NLog.Debug("[HeightNoBoost:{0:0.00}] + [HeightDeltaToWaterSurface:{1}]", mDynamicStats.HeightNoBoost, heightDeltaToWaterSurface);
            }
            // Jump height is dependent on depth, and to a lesser extent, velocity
            mDynamicStats.HeightNoBoost += heightDeltaToWaterSurface;
            mDynamicStats.HeightWithBoost += heightDeltaToWaterSurface;

            mNoUnderwaterGraceCountdown = NoUnderwaterGraceDuration;
        }

        // With no input, or the default mode, there is no roll-attack grace and the default
        // animation starts, using the wall-jump animator state if one was chosen above.
        if (mStateInput == null ||
            mStateInput.StateEntryMode == StateInputParameters.StateEntryModes.DefaultJump)
        {
            mRollToJumpAttackGraceInJumpCountdown = 0;

            StateEnterStartDefaultAnimation(fromState, this, animatorState);
        }
        else
        {
            if (mStateInput.StateEntryMode == StateInputParameters.StateEntryModes.UseGracePeriodForRollAttack)
            {
                mRollToJumpAttackGraceInJumpCountdown = mStateInput.RollToJumpRollAttackGraceDuration;
                // We tell the attacker just in case the state's animation will call SetRollRallLogicAttackControl
                MyPlayerAttacker.StartAttack(AttackTypes.RollAttack);
            }

            // The jump-from-roll animation starts only when the roll attack is not continuing past
            // its own state.
            if (states.State2DRollAttack.IsRollAttackActiveBeyondOriginalState == false)
            {
                DefaultAnimatorState.StartTransition(fromState, PlayerAnimationHash.AnimatorState2DJumpFromRoll);
            }
        }

        mJumpDelay = mDynamicStats.InitDelay;

        // The stats are set before the jump starts. With InitDelay at or below zero the jump
        // starts right away; otherwise StateUpdate starts it when the delay runs out.
        jump.SetStats(mDynamicStats);
        if (mJumpDelay <= 0)
        {
            jump.StartJump();
        }
    }

    /// <summary>
    /// The order matters. Other states' jump-on checks run first, then the delay. Nothing else runs
    /// until the jump has started, and the shared fall update runs last with the flags chosen this
    /// frame.
    /// </summary>
    public override void StateUpdate()
    {
        states.Common.Common2DJumpOn.StateUpdate(this);

        if (MoveMath.CountdownToZero(ref mJumpDelay))
        {
            jump.StartJump();
        }
        if (mJumpDelay > 0)
        {
            return;
        }

        // The underwater grace counts down only once the jump has started. Any downward Y velocity
        // cancels it at once.
        MoveMath.CountdownToZero(ref mNoUnderwaterGraceCountdown);
        // Unset the grace period if starting to go downwards
        if (mNoUnderwaterGraceCountdown > 0 && velocityCache.GetVelocityY() < 0)
        {
            mNoUnderwaterGraceCountdown = 0;
        }

        if (MoveMath.CountdownToZero(ref mRollToJumpAttackGraceInJumpCountdown))
        {
            MyPlayerAttacker.StopAttack(AttackTypes.RollAttack);
        }

        // Stop boost once start descending
        if (velocityCache.GetVelocityY() <= 0)
        {
            jump.StopJumpBoost();
        }

        // Stop boost once no longer holding jump button an min boost duration hit
        if ((mIsJumpBoostForceEnabled == false)
            && (jump.IsBoostingMinDurationActive() == false)
            && inputStore.Jump.isHeld == false)
        {
            jump.StopJumpBoost();
            jump.StopHorizontalJumpBoost();
        }

        PlayerStateFallCommon.UpdateFlags.Flags flags = (mNoUnderwaterGraceCountdown != 0)
            ? mFallUpdateFlagsNoSwim
            : mFallUpdateFlags;
        states.Common.CommonFall.StateUpdate2D(flags);

        states.Common.CommonLayleeThrow.StateUpdate(this);

    }

    public override void StateFixedUpdate()
    {
        base.StateFixedUpdate();
        if (statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions()) return;
    }


    /// <summary>
    /// The roll attack is stopped on every exit. The roll-active flag is cleared unless the next
    /// state keeps rolling in the air, and the jump is stopped unless the next state keeps it.
    /// </summary>
    public override void StateExit(CharState intoState)
    {
        var previousState = intoState as PlayerState;

        states.Common.CommonFall.StateExitCheck();

        states.Common.Common2DJumpOn.StateExitCheck(intoState, this);

        MyPlayerAttacker.StopAttack(AttackTypes.RollAttack);

        if (states.State2DRollAttack.IsRollAttackActiveBeyondOriginalState
            && !previousState.IsMaskFlagAllSet(StateFlagMask.Flags.MaintainRollingInAir))
        {
            states.State2DRollAttack.SetRollAttackActiveBeyondOriginalState(false);
        }

        if (!previousState.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.RetainJumpOnStateEnter))
        {
            jump.StopJump();
        }
        states.Common.Common2DMain.StateExitCheck(intoState, this);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Blends baseStats with L2DJump by the stick's forward amount. A neutral stick uses blend 1,
    /// and a backward stick clamps to 0. Horizontal stats are scaled by the sideways stick amount
    /// after the dead zone is mapped out. For example, with dead zone 0.2 and x = -0.6, the amount
    /// maps to 0.5 and the sign is restored, giving -0.5, so HorizontalBaseVelocity becomes half
    /// the base value, pointing left.
    /// </summary>
    public void CalculateDynamicJumpStats(PlayerJumpStatsSets.PlayerJumpStats baseStats, ref PlayerJumpStatsSets.PlayerJumpStats dynamicStats, float deadZone)
    {
        // Jump height
        Vector3 inputVector = logic.InputStore.MoveStick.InputVectorXZ;

        float blend01 = Mathf.Clamp01(inputVector.z);
        if (inputVector.IsZero())
        {
            blend01 = 1;
        }
        PlayerJumpStatsSets.Blend(baseStats, logic.JumpStatSets.L2DJump, dynamicStats, blend01);

        // Horizontal
        {
            float xInput = Mathf.Abs(inputVector.x);
            xInput = MoveMath.MapClamped(xInput,
                                         deadZone, 1f,
                                         0f, 1f);
            xInput *= Mathf.Sign(inputVector.x);

            dynamicStats.HorizontalBaseVelocity = baseStats.HorizontalBaseVelocity * xInput;
            dynamicStats.HorizontalBoostAcceleration = baseStats.HorizontalBoostAcceleration * xInput;
            dynamicStats.HorizontalMaxBoostedVelocity = baseStats.HorizontalMaxBoostedVelocity * xInput;
        }
    }
    #endregion
}
