/*
 * Runs the 2D twirl jump, a short air state that can hang the player, slow their fall or boost a
 * rising jump, then drops into a fall state once TwirlDuration runs out. On entry,
 * CalculateGravitySet picks a gravity set from the current Y velocity, and SetMode may move
 * straight into the mega twirl jump when that ability is owned. Every gravity set and speed set
 * pushed here is tracked in mCurrentGravitySet or pushed by a fixed reference, so StateExit can
 * pop the same one. Entry count is limited per airborne stretch, and air-entry events subscribed
 * in StateStart reset it.
 */
using System;
using Rewired;
using UnityEngine;

[Serializable]
public class PlayerState2DTwirlJump : PlayerState
{
    [Tooltip("The duration of the twirl jump hangtime in the air")]
    public float TwirlDuration = 0.3f;
    [Tooltip("The maximum times you can twirl jump before landing")]
    public int MaxJumpsBeforeLanding = 1;
    [Tooltip("When jumping and moving upwards, hang time will only activate when velocity is below this percentage of initial jump velocity [0.0 - 1.0]")]
    public float HangThresholdUpPercentage = 0.4f;
    [Tooltip("When not jumping but moving upwards, hang time will only activate when y velocity is below this value")]
    public float HangThresholdUpWithoutJump = 12.5f;
    [Tooltip("When traveling downwards, hang time will set y velocity to 0 when y velocity is above this value")]
    public float HangThresholdDown = -5f;
    [Tooltip("When hang time y velocity is not 0, the player's current y velocity will be multiplied by this value (capped to the maximum fall speed in the Gravity2DTwirlJump)")]
    public float HangVelocityModifier = 0.5f;
    [Tooltip("When decending, don't allow entry into the twirl jump when below this height above ground)")]
    public float PreventEntryBelowHeight = 1.6f;

    [Tooltip("When the Mega Twirl Jump tonic is active, reduce the entry hang/fall velocity to its maximum value at this rate")]
    public float MegaTwirlJumpVelocityDecayRate = 5f;
    
    public PlayerAbilityID MegaTwirlJumpAbilityID;
    public PlayerAbilityID TwirlJumpAttackAbilityID;
    public GameObject MegaTwirlAttackFX;
    public int MegaTwirlLoop = 5;

    [Tooltip("Regrab same rope from Twirl - Only allowed after the Twirl has been running for this duration")]
    public float AbleToRegrabSameRopeMinDuration = 0.15f;

    private static readonly int sMegaTwirlAttackFXCompleteHash = Animator.StringToHash("TwirlEnd");
    private static readonly string sMegaTwirlLoop = "MegaTwirlLoop";
    private const float mBoostInitialSpeedWhenStickInputIsAboveThreshold = 0.5f;
    
    /// <summary>
    /// Counts down from TwirlDuration each entry; IsAbleToRegrabSameRope derives elapsed twirl time
    /// from it.
    /// </summary>
    private float mRemainingTime;
    /// <summary>
    /// Incremented on each StateEnter and zeroed by OnEnterAir; IsMoveActivated refuses entry once
    /// it equals MaxJumpsBeforeLanding, so with the default of 1 only one twirl is allowed per air
    /// entry.
    /// </summary>
    private int mCurrentJumpCount;
    /// <summary>
    /// Counts frames where the animation event handler reports the MegaTwirlLoop end flag; compared
    /// with MegaTwirlLoop once the timer expires.
    /// </summary>
    private int mMegaTwirlLoopCurrent;
    /// <summary>
    /// Built once in StateStart and passed to CommonFall.StateUpdate2D every frame.
    /// </summary>
    private PlayerStateFallCommon.UpdateFlags.Flags mFallUpdateFlags;
    /// <summary>
    /// The set currently pushed by this state, or null when none was pushed; it may point at
    /// mDynamicGravitySet.
    /// </summary>
    private PlayerGravitySet mCurrentGravitySet;
    /// <summary>
    /// Reused blend target written in place by CalculateGravitySet, EnterMegaTwirlJump and the mega
    /// decay in StateFixedUpdate; because it may already be on the gravity stack, blending into it
    /// changes the active gravity immediately.
    /// </summary>
    private PlayerGravitySet mDynamicGravitySet = new PlayerGravitySet();
    private Mode mMode;
    /// <summary>
    /// True only when entry chose no gravity set while a jump was active; it enables the per-frame
    /// mega check in StateUpdate and blocks the timer-expiry mega entry.
    /// </summary>
    private bool mEnteredWithJumpBoost;
    private Animator mMegaTwirlAttackFXAnimator;
    private AnimationEventHandler mPlayerAnimationEventHandler;
    
    public override void StateStart()
    {
        // Default 2D fall flags plus wall-height, rope grounded animation and collectable entry
        // velocity handling.
        mFallUpdateFlags = PlayerStateFallCommon.UpdateFlags.GetFlags(
            PlayerStateFallCommon.UpdateFlags.UpdateFlagsDefault2D,
            PlayerStateFallCommon.UpdateFlags.Flags.SetAir2DHeightAboveWall |
            PlayerStateFallCommon.UpdateFlags.Flags.Grounded2DAnimMotionRope |
            PlayerStateFallCommon.UpdateFlags.Flags.ApplyCollectableEntryVelocityXZ);
        
        mCurrentJumpCount = 0;
        // Cached once here; StateUpdate polls it for the mega loop end flag.
        mPlayerAnimationEventHandler = logic.MyPlayerXFModels.GetPlayerAnimationEventHandlerCurrent();
        
        // Subscribed for the object's lifetime rather than per entry, so the jump count resets
        // even while another state is active; StateOnDestroy removes both handlers.
        logic.MyObjectEventDispatcher.Subscribe<EnterAirEvent>(OnEnterAirEvent);
        logic.MyObjectEventDispatcher.Subscribe<PlayerReEnterAirEvent>(OnPlayerReEnterAirEvent);
    }

    public override void StateOnDestroy()
    {
        logic.MyObjectEventDispatcher.Unsubscribe<EnterAirEvent>(OnEnterAirEvent);
        logic.MyObjectEventDispatcher.Unsubscribe<PlayerReEnterAirEvent>(OnPlayerReEnterAirEvent);
    }
    
    public override void StateEnter(CharState fromState)
    {
        states.Common.Common2DMain.StateEnterCheck(fromState, this);
        states.Common.Common2DJumpOn.StateEnterCheck(fromState, this, false);
        states.Common.CommonFall.StateEnterCheck(this);
        logic.States.Common.CommonCarry.DisableEatAdditive();
        swingingRope.ProximityGrabPoseBlendingSetEnable(false);
        speedSets.Push(speedSets.Speed2DDefault);

        // Interrupt tongue to ensure we don't end up with a hanging tongue animation and make the 
        // player draw their tongue in if it was out and on a floor
        logic.MyPlayerTongue.InterruptTongue();
        logic.MyPlayerTongue.ExternalPreventTongueOut(true);

        // Read once here; the same ability check drives mode, animation choice and the loop
        // counter reset below.
        var eMegaTwirlJumpEnabled = IsPlayerSettingMegaTwirlJumpEnabled();
        var nextMode = Mode.TwirlJumpDefault;
        // Must run before anything is pushed, because it reads the raw Y velocity and the current
        // jump state.
        mCurrentGravitySet = CalculateGravitySet();
        mEnteredWithJumpBoost = false;
        
        if (mCurrentGravitySet != null)
        {
            // Pushed before SetMode, because EnterMegaTwirlJump pops this same set when the mega
            // mode is chosen.
            gravitySets.Push(mCurrentGravitySet);
            // Stopping the jump lets the pushed gravity set, rather than the jump, control
            // vertical motion.
            jump.StopJump();
            
            // If is player setting enabled and downwards velocity of gravity set is greater than max fall 
            // velocity of the mega twirl jump, transition to it immediately
            if (eMegaTwirlJumpEnabled && mCurrentGravitySet.LimitYDownwards < gravitySets.Gravity2DMegaTwirlJump.LimitYDownwards)
            {
                nextMode = Mode.MegaTwirlJump;
            }
        }
        else
        {
            // No gravity set means the player is still rising above the hang threshold; an active
            // jump keeps rising with its boost restored.
            if (jump.IsJumping())
            {
                // if entering while jump boost is turned off
                jump.ReenableBoost();
                
                mEnteredWithJumpBoost = true;
            }
        }
        
        SetMode(nextMode);

        if (eMegaTwirlJumpEnabled)
        {
            // Only reset when the mega ability is owned, since only then does StateUpdate compare
            // it against MegaTwirlLoop.
            mMegaTwirlLoopCurrent = 0;

            if (IsAttackActive())
            {
                StateEnterStartDefaultAnimation(fromState, this, PlayerAnimationHash.AnimatorState2DMegaTwirlJumpAttacking);

                // The pooled FX is parented at the player's origin, and its animator is kept so
                // StateExit can send it the TwirlEnd signal.
                PoolableGameObject fx = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(MegaTwirlAttackFX);
                fx.transform.SetParent(logic.transform);
                fx.transform.localPosition = Vector3.zero;
                fx.transform.localRotation = Quaternion.identity;
                mMegaTwirlAttackFXAnimator = fx.GetComponentWithAssert<Animator>();
            }
            else
            {
                StateEnterStartDefaultAnimation(fromState, this, PlayerAnimationHash.AnimatorState2DMegaTwirlJumpInto);
            }
        }
        else
        {
            StateEnterStartDefaultAnimation(fromState, this, null);
        }

        ActivateAttack();

        rotate.SetMode(PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw);

        // Timer and jump count are set after mode and animation, so they apply to whichever mode
        // was chosen.
        mRemainingTime = TwirlDuration;
        mCurrentJumpCount++;
    }

    public override void StateUpdate()
    {
        states.Common.Common2DJumpOn.StateUpdate(this);

        // Jump boost ends as soon as vertical velocity stops being positive or the twirl button is
        // released.
        if (jump.IsJumping())
        {
            if (velocityCache.GetVelocityY() <= 0)
                jump.StopJumpBoost();
            
            if (inputStore.TwirlJump.isHeld == false)
                jump.StopJumpBoost();
        }
        
        var eMegaTwirlJumpEnabled = IsPlayerSettingMegaTwirlJumpEnabled();
        
        if (mPlayerAnimationEventHandler.IsEndFlagSet(sMegaTwirlLoop))
        {
            mMegaTwirlLoopCurrent++;
        }
        
        // With the per-frame check, a boosted entry reaches mega mode once Y velocity falls to the
        // mega set's Gravity value while the button is still held, before or after the timer
        // expires.
        if (mEnteredWithJumpBoost)
        {
            // Check to see if we can transition to the Mega Twirl Jump if we entered with a boost from the jump.
            // We perform this check every frame so that if the player puts their hand back down (ie. releases twirl jump), 
            // we block entry into the state when it's not held.
            if (eMegaTwirlJumpEnabled && !HasEnteredMegaTwirlJump() && 
                velocityCache.GetVelocityY() <= gravitySets.Gravity2DMegaTwirlJump.Gravity &&
                inputStore.TwirlJump.isHeld)
            {
                SetMode(Mode.MegaTwirlJump);
            }
        }
        
        // After expiry with the mega ability, the state does not end on its own: it stays until
        // release or until the loop count reaches MegaTwirlLoop, switching to mega on the first
        // frame it qualifies.
        if (MoveMath.CountdownToZeroStatus(ref mRemainingTime) <= 0)
        {
            if (eMegaTwirlJumpEnabled)
            {
                // Transition to the Fall state if we stop holding the twirl jump (i.e. button/key release) 
                // or we hit the loop limit.
                if (inputStore.TwirlJump.isHeld == false ||
                    mMegaTwirlLoopCurrent >= MegaTwirlLoop)
                {
                    stateLogic.SetState(GetPlayerState2DFallIdleOrMotion());
                }
                // Otherwise continue into the Mega Twirl Jump if it wasn't entered yet and we didn't enter with a jump boost
                else if (HasEnteredMegaTwirlJump() == false && 
                         inputStore.TwirlJump.isHeld &&
                         mEnteredWithJumpBoost == false)
                {
                    SetMode(Mode.MegaTwirlJump);
                }
            }
            else
            {
                stateLogic.SetState(GetPlayerState2DFallIdleOrMotion());
            }
        }

        // Runs every frame, including the frame a state change was requested above.
        states.Common.CommonFall.StateUpdate2D(mFallUpdateFlags);
    }

    public override void StateFixedUpdate()
    {
        base.StateFixedUpdate();
        
        // A fixed-update transition takes priority and skips the mega gravity decay for that step.
        if(statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions())
            return;

        switch (mMode)
        {
            case Mode.TwirlJumpDefault: break;
            case Mode.MegaTwirlJump:
            {
                // The dynamic set's gravity is lowered by MegaTwirlJumpVelocityDecayRate per
                // second, then turned back into a blend factor between NoGravity and the mega set
                // and clamped to [0, 1], so the blended result never passes either end set.
                if (mDynamicGravitySet.Gravity > gravitySets.Gravity2DMegaTwirlJump.Gravity)
                {
                    float newGravityMagnitude = (mDynamicGravitySet.Gravity - (MegaTwirlJumpVelocityDecayRate * Time.deltaTime));
                    float t = MoveMath.MapClamped(newGravityMagnitude, gravitySets.NoGravity.Gravity,
                        gravitySets.Gravity2DMegaTwirlJump.Gravity, 0f, 1f);
                    PlayerGravitySet.Blend(logic.GravitySets.NoGravity, logic.GravitySets.Gravity2DMegaTwirlJump,
                        mDynamicGravitySet, t);
                }
            }
                break;
        }
    }

    public override void StateExit(CharState intoState)
    {
        // After mega entry this is mDynamicGravitySet, which EnterMegaTwirlJump pushed in place of
        // the entry set.
        if (mCurrentGravitySet != null)
            gravitySets.Pop(mCurrentGravitySet);
        
        speedSets.Pop(speedSets.Speed2DDefault);
        
        PlayerState playerState = (intoState as PlayerState);
        
        // The jump carries into the next state only when that state has every
        // RetainJumpOnStateEnter mask flag set.
        if (!playerState.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.RetainJumpOnStateEnter))
            jump.StopJump();
        
        swingingRope.ProximityGrabPoseBlendingSetEnable(true);

        DeactivateAttack();
        // Setting TwirlEnd lets the pooled FX play its ending; the reference is cleared so a later
        // exit doesn't signal it again.
        if (mMegaTwirlAttackFXAnimator)
        {
            mMegaTwirlAttackFXAnimator.SetBool(sMegaTwirlAttackFXCompleteHash, true);
            mMegaTwirlAttackFXAnimator = null;
        }
        
        // Allow the tongue to return to wherever its default position is (ie. unblocks it from retracting to the player)
        logic.MyPlayerTongue.ExternalPreventTongueOut(false);
        rotate.SetMode(PlayerRotate.Modes.Mode2DDefault);
        logic.States.Common.CommonCarry.EnableEatAdditive();
        states.Common.CommonFall.StateExitCheck();
        states.Common.Common2DJumpOn.StateExitCheck(intoState, this);
        states.Common.Common2DMain.StateExitCheck(intoState, this);
    }

    /// <summary>
    /// Picks gravity from Y velocity, for example with JumpSpeed 20 while jumping the upper
    /// threshold is 20 × 0.4 = 8: a velocity of 3 lies in (-5, 8) and gets NoGravity (hang), while
    /// 10 returns null and leaves gravity untouched.
    /// </summary>
    private PlayerGravitySet CalculateGravitySet()
    {
        float hangThresholdUp = 0;
        if (jump.IsJumping())
            hangThresholdUp = jump.JumpSpeed * HangThresholdUpPercentage;
        else
            hangThresholdUp = HangThresholdUpWithoutJump;
        
        float currentVelocityY = velocityCache.GetVelocityY();

        if (currentVelocityY < hangThresholdUp && currentVelocityY > HangThresholdDown)
            return logic.GravitySets.NoGravity;

        // Descending faster than HangThresholdDown gives a partial fall: for example, -20 × 0.5 =
        // -10 against a twirl limit of -20 maps to t = 0.5, halfway between NoGravity and
        // Gravity2DTwirlJump.
        if (currentVelocityY < 0)
        {
            float t = MoveMath.MapClamped(currentVelocityY * HangVelocityModifier, 
                0, logic.GravitySets.Gravity2DTwirlJump.LimitYDownwards, 0, 1f);
            
            PlayerGravitySet.Blend(logic.GravitySets.NoGravity, logic.GravitySets.Gravity2DTwirlJump, mDynamicGravitySet, t);
            return mDynamicGravitySet;
        }

        return null;
    }

    /// <summary>
    /// The blend factor is taken from the entry set's gravity, which is then popped; a boosted
    /// entry instead gets the full mega set and its Y velocity set to the mega Gravity value.
    /// Otherwise t stays 0, which starts from NoGravity, and the decay in StateFixedUpdate then has
    /// nothing to lower.
    /// </summary>
    private void EnterMegaTwirlJump()
    {
        float t = 0;
        if (mCurrentGravitySet != null)
        {
            t = MoveMath.MapClamped(mCurrentGravitySet.Gravity, gravitySets.NoGravity.Gravity,
                gravitySets.Gravity2DMegaTwirlJump.Gravity, 0f, 1f);
            gravitySets.Pop(mCurrentGravitySet);
        }
        else
        {
            if (mEnteredWithJumpBoost)
            {
                t = 1;
                velocityCache.SetVelocityY(gravitySets.Gravity2DMegaTwirlJump.Gravity);
            }
        }

        PlayerGravitySet.Blend(logic.GravitySets.NoGravity, logic.GravitySets.Gravity2DMegaTwirlJump,
            mDynamicGravitySet, t);
        // From here StateExit and StateFixedUpdate operate on the dynamic set.
        mCurrentGravitySet = mDynamicGravitySet;
        gravitySets.Push(mCurrentGravitySet);
    }

    private bool HasEnteredMegaTwirlJump()
    {
        return mMode == Mode.MegaTwirlJump;
    }

    /// <summary>
    /// Mode entry work runs before mMode changes, so EnterMegaTwirlJump still sees the previous
    /// mode's gravity set.
    /// </summary>
    private void SetMode(Mode newMode)
    {
        switch (newMode)
        {
            case Mode.TwirlJumpDefault: break;
            case Mode.MegaTwirlJump: EnterMegaTwirlJump(); break;
        }

        mMode = newMode;
    }
    
    public bool IsMoveActivated()
    {
        // Equality rather than >= means entry is blocked only at the exact limit.
        if (mCurrentJumpCount == MaxJumpsBeforeLanding)
            return false;
        
        if (!logic.MyPlayerAsk.PlayerHasLaylee())
            return false;
        
        if (!inputStore.TwirlJump.isPressedDown)
            return false;
        
        // Blocks entry only when falling close to the ground; rising near the ground is still
        // allowed.
        if (velocityCache.GetVelocityY() < 0 && logic.Ground.HeightAboveGround < PreventEntryBelowHeight)
            return false;
        
        return true;
    }

    private void OnEnterAirEvent(EnterAirEvent eventParams)
    {
        OnEnterAir();
    }

    private void OnPlayerReEnterAirEvent(PlayerReEnterAirEvent obj)
    {
        OnEnterAir();
    }

    private void OnEnterAir()
    {
        mCurrentJumpCount = 0;
    }

    private enum Mode
    {
        TwirlJumpDefault,
        MegaTwirlJump
    }

    private bool IsAttackActive()
    {
        return MyPlayerAbilities.HasAbility(TwirlJumpAttackAbilityID);
    }

    private void ActivateAttack()
    {
        if (IsAttackActive())
        {
            MyPlayerAbilities.ActivateAbility(TwirlJumpAttackAbilityID);
            
            PlayerAnimationHash.Parameter2DTwirlJumpAttackActive.SetBool(MyPlayerXFModels.GetAnimatorCurrent(), true);            
        }
    }

    private void DeactivateAttack()
    {
        // Checks ability ownership rather than whether ActivateAttack ran, mirroring its
        // condition.
        if (MyPlayerAbilities.HasAbility(TwirlJumpAttackAbilityID))
        {
            MyPlayerAbilities.DeactivateAbility(TwirlJumpAttackAbilityID);
            
            PlayerAnimationHash.Parameter2DTwirlJumpAttackActive.SetBool(MyPlayerXFModels.GetAnimatorCurrent(), false);            
        }
    }

    private bool IsPlayerSettingMegaTwirlJumpEnabled()
    {
        return logic.MyPlayerAbilities.HasAbility(MegaTwirlJumpAbilityID);
    }

    /// <summary>
    /// True only while this is the active state and at least AbleToRegrabSameRopeMinDuration has
    /// passed: with TwirlDuration 0.3 and 0.1 remaining, elapsed 0.2 ≥ 0.15 passes.
    /// </summary>
    public bool IsAbleToRegrabSameRope()
    {
        if(stateLogic.GetState() == this)
        {
            bool passTwirlDurationCheck = TwirlDuration - mRemainingTime >= AbleToRegrabSameRopeMinDuration;

            return passTwirlDurationCheck;
        }
        return false;
    }
}
