/*
 * Runs the player's bounce off an object, such as after a jump-on hit. A caller uses
 * TryEnterState, which stores the target object, direction, stats, ideal position and a
 * forced-held flag in the preconfig fields and requests the state change. StateEnter uses those
 * fields, clears them, starts the jump through StartJump and sets up a position correction
 * ("debt") that StateFixedUpdate pays back over fixed steps. During the state, StateUpdate can
 * restart the jump as a skill thrust after a late press, and it ends a spinning bounce when the
 * spin-end animation event fires. StateExit restores the capsule, the input mode and the rotate
 * mode.
 */
using System;
using DG.Tweening;
using Rewired;
using UnityEngine;
using UnityEngine.Serialization;
using System.Diagnostics;
using System.Linq;
using Debug = UnityEngine.Debug;

[System.Serializable]
public abstract class PlayerStateJumpBounceOffCommon : PlayerState
{
    /// <summary>
    /// Values written to the bounce-off animator integer: 1 starts the looping spin and 2 asks it
    /// to exit. This class never writes 0.
    /// </summary>
    private class AnimationSubStates
    {
        public const int None = 0;
        public const int GotoSpinningLooping = 1;
        public const int GotoSpinningExit = 2;
    }

    /// <summary>
    /// When set, the position debt countdown still runs down, but no correction velocity is added.
    /// </summary>
    public DevBool IsDebtCorrectionDisabled;
    
    [Header("Bounce off capsule")]
    [Tooltip("Capsule size settings during bounce off")]
    public CapsuleControllerConfig SpinningBounceOffConfig;
    
    /// <summary>
    /// A jump press up to this many seconds before entering counts toward a button-held skill
    /// thrust on entry.
    /// </summary>
    public float SkillThrustPreHitWindowDuration = 0.2f;
    /// <summary>
    /// After entering, a jump press within this many seconds restarts the jump as a skill thrust
    /// (see StateUpdate).
    /// </summary>
    public float SkillThrustPostHitWindowDuration = 0.1f;
    public float BounceSameTargetCooldown = 0.5f;
    
    [Header("Boost forwards at start")]
    [Tooltip("If the current speed is below either the max run speed or max boosted speed by "
             + "less than this amount then set the velocity to that speed.")]
    public float MaxSpeedDifferenceToApplyBoost = 2.0f;
    
    private Transform mJumpFromTransform;
    private bool mIsSpinningBounceOff;
    private bool mIsSkillThrustJump;

    private Vector3 mJumpDirection;
    private PlayerJumpBounceOffStats mJumpBounceOffStats;

    /// <summary>
    /// TryEnterState refuses this same object while it is held. It is cleared once Y velocity turns
    /// negative, and on exit.
    /// </summary>
    private GameObject mBounceOffObject;

    /// <summary>
    /// Saved on entry, restored on exit, and reapplied by StartJump when the stats allow input.
    /// </summary>
    private PlayerMotion.InputCalculationModes mPreviousInputCalculationMode;
    private Animator mAnimator;

    private PlayerAnimationEventHandler mAnimationEventHandler;
    private PlayerBounceOffEvent mPlayerBounceOffEvent = new PlayerBounceOffEvent();
    
    private const float EnhanceNonBoostedBounceOffByClampingStickInputToMaxWhenAboveThreshold = 0.4f;
    /// <summary>
    /// Seconds a spinning bounce must last before the spin-end event may end the state.
    /// </summary>
    private const float NoEndBeforeDuration = 0.5f;
    private float NoEndBeforeCountdown;
    
    protected abstract bool UpdateStateCommonFall();
    
    [Header("Debt Recovery")]
    [Tooltip("Number of steps of recovery steps to take to make the full correction.")]
    public int PositionDebtRecoverySteps = 16;
    /// <summary>
    /// Per-step correction velocity. With 16 steps and a fixedDeltaTime of 0.02, a 0.32 unit offset
    /// gives 0.32 / (16 * 0.02) = 1 unit/s, which adds up to 0.32 units over the 16 steps.
    /// </summary>
    private Vector3 mPositionDebtDeltaPerFixedUpdateVelocity = Vector3.zero;
    /// <summary>
    /// Preconfig fields are filled by TryEnterState and reset by StateEnter, so each entry sees
    /// only its own request.
    /// </summary>
    private Transform mStatePreconfigJumpFromTransform;
    private Vector3 mStatePreconfigJumpDirection = Vector3.up;
    private bool mStatePreconfigPositionDebtEnabled;
    private int mPositionDebtCountdown;
    private GameObject mStatePreconfigBounceOffObject;
    private PlayerJumpBounceOffStats mStatePreconfigJumpBounceOffStats;
    private bool mStatePreconfigForceButtonHeldJumpStats;
    
    private Timer mSkillThrustInputAllowedTimer = new Timer();

    // Child State classes should override these methods
    protected virtual PlayerState GetPlayerStateFallIdleOrMotion()
    {
        return null;
    }
    
    // Child State classes should override these properties
    protected virtual PlayerJumpBounceOffStats DefaultJumpBounceOffStats
    {
        get { return null; }
    }

    protected virtual PlayerStateJumpOnCommon StateJumpOnCommon
    {
        get { return null; }
    }

    protected virtual PlayerAnimationHashItem AnimatorStateJumpBounceOffUnboosted
    {
        get { return null; }
    }
    
    protected virtual float AnimatorStateJumpBounceOffUnboostedCrossFadeFixedTimeDuration
    {
        get { return 0.1f; }
    }

    protected virtual PlayerRotate.Modes SpinningBounceOffRotateMode
    {
        get { return PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick; }
    }

    protected virtual PlayerRotate.Modes InputRotateMode
    {
        get { return PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick; }
    }

    protected virtual PlayerRotate.Modes NoInputRotateMode
    {
        get { return PlayerRotate.Modes.ModeYawRotateTowardsTarget; }
    }

    protected virtual PlayerRotate.Modes StateExitRotateMode
    {
        get { return PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick; }
    }
    
    
    private String AnimationEventQualifierBounceOffSpinEnd
    {
        get { return "SpinBounceOffEnd"; }
    }

    public override void StateEnter(CharState fromState)
    {
        CommonMainStateEnterCheck(fromState);
        JumpOnStateEnterCheck(fromState);
        states.Common.CommonFall.StateEnterCheck(this);

        logic.MyPlayerTongue.InterruptTongue();
        mAnimationEventHandler = MyPlayerXFModels.GetPlayerAnimationEventHandlerCurrent();

        // Looks back SkillThrustPreHitWindowDuration seconds, so a press made just before the hit
        // still counts.
        bool jumpPressedDown = inputStore.Jump.IsPressedDownRecently(SkillThrustPreHitWindowDuration);

        mSkillThrustInputAllowedTimer.TimeLimit = SkillThrustPostHitWindowDuration;
        mSkillThrustInputAllowedTimer.ResetAndStartTimer();

        mBounceOffObject = mStatePreconfigBounceOffObject;

        mJumpBounceOffStats = mStatePreconfigJumpBounceOffStats != null
            ? mStatePreconfigJumpBounceOffStats : DefaultJumpBounceOffStats;
        
        // && binds tighter than ||, so a forced flag alone gives true. StartJump still drops the
        // skill thrust when the stats disable it.
        bool isButtonHeldSkillThrust = jumpPressedDown 
                                       && mJumpBounceOffStats.IsButtonHeldSkillThrustEnabled
                                       || mStatePreconfigForceButtonHeldJumpStats;
        
        // Saved before StartJump, because StartJump may switch to the XZ override mode.
        mPreviousInputCalculationMode = motion.GetInputCalculationMode();
        StartJump(mStatePreconfigJumpFromTransform, mStatePreconfigJumpDirection, mJumpBounceOffStats, isButtonHeldSkillThrust);
        BoostVelocityAtStartOfJump();
        
        // With these cleared, an entry without TryEnterState falls back to
        // DefaultJumpBounceOffStats, an upward direction, no ideal position and no forced hold.
        mStatePreconfigJumpBounceOffStats = null;
        mStatePreconfigForceButtonHeldJumpStats = false;
        mStatePreconfigJumpDirection = Vector3.up;
        mStatePreconfigBounceOffObject = null;
        mStatePreconfigJumpFromTransform = null;

        // Must follow StartJump: if StartJump set up debt, it is kept; if not, leftover debt from
        // a previous bounce is cleared.
        PositionDebtProcessPreconfig();
           
        NoEndBeforeCountdown = NoEndBeforeDuration;

        logic.MyObjectEventDispatcher.Dispatch(mPlayerBounceOffEvent);
    }

    /// <summary>
    /// Called on entry and again from StateUpdate for a late skill thrust, so every setting below
    /// is reapplied, and the jump restarts each time.
    /// </summary>
    private void StartJump(Transform jumpFromTransform, Vector3 direction, PlayerJumpBounceOffStats jumpBounceOffStats, bool isSkillThrust)
    {
        // The skill thrust property was first defined in here, and not stats, but it was added to the
        // stats as well. The stats property is used by the BouncyCloud, which always wants it disabled.
        mIsSkillThrustJump = isSkillThrust && jumpBounceOffStats.IsButtonHeldSkillThrustEnabled;
        mIsSpinningBounceOff = jumpBounceOffStats.AlwaysDoSpinningBounceOff || mIsSkillThrustJump;
        mJumpDirection = direction;
        
        mAnimator = MyPlayerXFModels.GetAnimatorCurrent();
        mJumpFromTransform = jumpFromTransform;

        // Reduce XZ velocity for direction changes 
        Vector3 currentVelocityXZ = velocityCache.GetVelocityXZ();
        // Only slow players are slowed. For example, with a maximum of 10 and a reduction of 0.5,
        // an XZ speed of 6 drops to 3, while a speed of 12 is left alone.
        if (currentVelocityXZ.sqrMagnitude < Mathf.Pow(jumpBounceOffStats.MaxVelocityForXZVelocityReduction, 2))
        {
            velocityCache.AddToVelocity(-velocityCache.GetVelocityXZ() * jumpBounceOffStats.XZVelocityReduction);
        }

        // Change the motion state for the control of bounce offs
        if (jumpBounceOffStats.AllowInput)
        {
            // Restoring the saved mode also undoes an XZ override left by an earlier call.
            motion.SetInputCalculationMode(mPreviousInputCalculationMode);
            rotate.SetMode(InputRotateMode);
        }
        else
        {
            // Without input, the horizontal part of the jump direction drives both motion and yaw.
            // A straight-up direction normalizes to a zero vector.
            Vector3 idleInput = direction;
            idleInput.y = 0.0f;
            idleInput.Normalize();
            motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.ModeUseXZInputOverride);
            motion.SetIdleInputXZOverride(idleInput);
            
            rotate.SetMode(NoInputRotateMode);
            rotate.SetTargetYawFromXZDirection(idleInput);
        }

        // Set the animation state, to spin or not to spin...
        if (mIsSpinningBounceOff)
        {
            // Spinning overrides the rotate mode chosen above and swaps to the spin capsule almost
            // at once.
            PlayerAnimationHash.ParameterAnimationSubStateJumpBounceOff.SetInt(mAnimator, AnimationSubStates.GotoSpinningLooping);
            MyCapsuleController.SetTargetConfig(SpinningBounceOffConfig, 0.01f);
            rotate.SetMode(SpinningBounceOffRotateMode);
        }
        
        // Attack type.
        // Also Set animation.
        if (states.State2DRollAttack.IsRollAttackActiveBeyondOriginalState)
        {
            MyPlayerAttacker.StartAttack(AttackTypes.RollAttack);
        }
        else if (mIsSpinningBounceOff)
        {
            animationTransition.CrossFadeInFixedTime(DefaultAnimatorState.AnimationHashItem,
                DefaultAnimatorState.CrossFadeFixedTimeDuration, 0);
        }
        else
        {
            animationTransition.CrossFadeInFixedTime(
                AnimatorStateJumpBounceOffUnboosted,
                AnimatorStateJumpBounceOffUnboostedCrossFadeFixedTimeDuration, 0);
        }

        // Debt is set up only when the caller supplied an ideal bounce position.
        if (jumpFromTransform)
        {
            // A player slower than MinVelocityForXZPositionCorrection gets only a vertical
            // correction. Faster players are corrected on all three axes toward the transform.
            bool playerHasDirectionalVelocity = velocityCache.GetVelocityXZ().sqrMagnitude >= Mathf.Pow(jumpBounceOffStats.MinVelocityForXZPositionCorrection, 2);
            PositionDebtSetupPreconfig(jumpFromTransform.position, !playerHasDirectionalVelocity);
        }

        // Stats depend on the skill-thrust flag and on whether the player is moving at boosted
        // speed.
        PlayerJumpStatsSets.PlayerJumpStats jumpStats
            = jumpBounceOffStats.GetJumpStats(mIsSkillThrustJump, motion.IsMovingAtBoostedSpeed(MaxSpeedDifferenceToApplyBoost));
        
        jump.SetStats(jumpStats);
        jump.StartJump(direction, false);

        if (jumpBounceOffStats.OnJumpFromStatusEffect)
        {
            logic.MyStatusEffects.ApplyStatusEffect(jumpBounceOffStats.OnJumpFromStatusEffect);
        }
    }

    public override void StateUpdate()
    {
        // Keeps the shared jump-on attack toggled by height and fall speed.
        StateJumpOnCommon.StateUpdate(this);

        // The timer runs only while this is not yet a skill thrust. If the stats disable the skill
        // thrust, a press inside the window restarts the jump as a plain bounce.
        if (!mIsSkillThrustJump && mSkillThrustInputAllowedTimer.IsRunning())
        {
            mSkillThrustInputAllowedTimer.Update();

            if (inputStore.Jump.isPressedDown)
            {
                StartJump(mJumpFromTransform, mJumpDirection, mJumpBounceOffStats, true);
            }
        }

        // Stops the boost as soon as its minimum duration is over, so holding the button does not
        // lengthen it.
        if (!jump.IsBoostingMinDurationActive())
        {
            jump.StopJumpBoost();
        }
        
        if (mIsSpinningBounceOff)
        {
            // Starts the spin exit and restores the default capsule once falling within 8 units of
            // the ground. This runs on every such frame.
            if (velocityCache.GetVelocityY() < 0.0f 
                && ground.HeightAboveGround < 8.0f)
            {
                PlayerAnimationHash.ParameterAnimationSubStateJumpBounceOff.SetInt(mAnimator, AnimationSubStates.GotoSpinningExit);
                MyCapsuleController.SetTargetConfigDefault();
            }

            MoveMath.CountdownToZero(ref NoEndBeforeCountdown);

            // Both checks are needed: the event alone cannot end the spin during the first
            // NoEndBeforeDuration seconds.
            bool doBounceOffSpinEnd = NoEndBeforeCountdown == 0.0f
                                      && mAnimationEventHandler.IsEndFlagSet(AnimationEventQualifierBounceOffSpinEnd);

            if (doBounceOffSpinEnd)
            {
                stateLogic.SetState(GetPlayerStateFallIdleOrMotion());
            }
        }

        UpdateStateCommonFall();
    }

    public override void StateFixedUpdate()
    {
        PositionDebtFixedUpdate();

        // Once the player is falling, the same object may be bounced again.
        if (velocityCache.GetVelocityY() < 0.0f
            && mBounceOffObject != null)
        {
            mBounceOffObject = null;
        }
    }

    public override void StateExit(CharState intoState)
    {
        PlayerState playerStateIntoState = intoState as PlayerState;

        // The roll flag is kept only when the next state carries the MaintainRollingInAir flag.
        if (states.State2DRollAttack.IsRollAttackActiveBeyondOriginalState)
        {
            MyPlayerAttacker.StopAttack(AttackTypes.RollAttack);
            if(!playerStateIntoState.IsMaskFlagAllSet(StateFlagMask.Flags.MaintainRollingInAir))
            {
                states.State2DRollAttack.SetRollAttackActiveBeyondOriginalState(false);
            }
        }

        MyCapsuleController.SetTargetConfigDefault();
        motion.SetInputCalculationMode(mPreviousInputCalculationMode);
        rotate.SetMode(StateExitRotateMode);

        // Some states retain the jump on entering, so the jump is not stopped for them
        if (!playerStateIntoState.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.RetainJumpOnStateEnter))
        {
            jump.StopJump();
        }

        // Lets the next TryEnterState accept any object, including the one just left.
        mBounceOffObject = null;
        states.Common.CommonFall.StateExitCheck();
        JumpOnStateExitCheck(intoState);
        CommonMainStateExitCheck(intoState);
    }

    protected virtual void CommonMainStateEnterCheck(CharState fromState)
    {
    }
    
    private void JumpOnStateEnterCheck(CharState fromState)
    {
        // Ignore whether or not we were coming from a rolling state
        StateJumpOnCommon.StateEnterCheck(fromState, this);
    }

    protected virtual void CommonMainStateExitCheck(CharState intoState)
    {
    }
    
    private void JumpOnStateExitCheck(CharState intoState)
    {
        StateJumpOnCommon.StateExitCheck(intoState, this);
    }
    
    protected virtual void UpdatePickup()
    {
    }
    
    /// <summary>
    /// Dead players never bounce. Missing settings fall back to DefaultJumpBounceOffStats in the
    /// overload below. With settings, the stats depend on the jump direction.
    /// </summary>
    public bool TryEnterState(GameObject bounceOffObject, Vector3 jumpDirection, 
        JumpBounceOffSettings jumpBounceOffSettings, bool forceButtonHeldJumpStats)
    {
        if (logic.MyHealth.IsDead())
        {
            return false;
        }
        
        return jumpBounceOffSettings 
            ? TryEnterState(
                bounceOffObject, 
                jumpDirection, 
                jumpBounceOffSettings.GetJumpBounceOffStats(jumpDirection),
                jumpBounceOffSettings.IdealBounceFromPosition,
                forceButtonHeldJumpStats)
            : TryEnterState(
                bounceOffObject, 
                jumpDirection, 
                (PlayerJumpBounceOffStats)null,
                (Transform)null,
                forceButtonHeldJumpStats);
    }

    public bool TryEnterState(GameObject bounceOffObject, Vector3 jumpDirection,
        PlayerJumpBounceOffStats playerJumpBounceOffStats, Transform idealBounceFromTransform,
        bool forceButtonHeldJumpStats)
    {
        // Equal references are refused, and this includes both being null.
        if (mBounceOffObject == bounceOffObject)
        {
            return false;
        }
        
        
        PlayerState playerStateCurrent = (PlayerState)stateLogic.GetState();
        if (playerStateCurrent.IsMaskFlagAllSet(StateFlagMask.Flags.IsDead))
        {
            return false;
        }
        
        // Refuses a second request while the change into this state is still pending.
        if (stateLogic.IsWaitingToChangeState()
            && stateLogic.GetNewState() == this)
        {
            return false;
        }

        if (!playerJumpBounceOffStats)
        {
            playerJumpBounceOffStats = DefaultJumpBounceOffStats;
        }

        mStatePreconfigJumpFromTransform = idealBounceFromTransform;
        mStatePreconfigBounceOffObject = bounceOffObject;
        mStatePreconfigJumpBounceOffStats = playerJumpBounceOffStats;
        mStatePreconfigForceButtonHeldJumpStats = forceButtonHeldJumpStats;
        mStatePreconfigJumpDirection = jumpDirection;
        
        // The request only stores values; StateEnter reads them when the change happens.
        stateLogic.SetState(this);

        return true;
    }
    
    // Child states can override this to boost jumps after entering on certain occasions
    protected virtual void BoostVelocityAtStartOfJump()
    {
    }

    /// <summary>
    /// Spreads the gap to the ideal position over PositionDebtRecoverySteps fixed updates. With
    /// isVerticalDebtOnly set, only the Y gap is kept.
    /// </summary>
    private void PositionDebtSetupPreconfig(Vector3 idealPosition, bool isVerticalDebtOnly)
    {
        Vector3 currentPosition = MyTransform.position;

        if (isVerticalDebtOnly)
        {
            idealPosition.x = currentPosition.x;
            idealPosition.z = currentPosition.z;
        }

        Vector3 deltaPosition = idealPosition - currentPosition;
        mPositionDebtCountdown = PositionDebtRecoverySteps;
        mPositionDebtDeltaPerFixedUpdateVelocity = deltaPosition / (PositionDebtRecoverySteps * Time.fixedDeltaTime);
        
        mStatePreconfigPositionDebtEnabled = true;
    }
    
    /// <summary>
    /// The flag is set by setup during this entry only, so it tells whether the debt values are
    /// new.
    /// </summary>
    private void PositionDebtProcessPreconfig()
    {
        if (!mStatePreconfigPositionDebtEnabled)
        {
            mPositionDebtDeltaPerFixedUpdateVelocity = Vector3.zero;
            mPositionDebtCountdown = 0;
        }
        
        mStatePreconfigPositionDebtEnabled = false;
    }

    /// <summary>
    /// The countdown drops even while correction is disabled, so the debt still expires on
    /// schedule.
    /// </summary>
    private void PositionDebtFixedUpdate()
    {
        if(mPositionDebtCountdown > 0)
        {
            --mPositionDebtCountdown;

            if (IsDebtCorrectionDisabled)
            {
                return;
            }
            
            velocityCache.AddToExternalVelocity(mPositionDebtDeltaPerFixedUpdateVelocity);
        }
    }
}
