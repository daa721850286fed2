/*
 * Base for player character states. It caches references to the player's components from
 * PlayerLogic and carries a default animator cross-fade with per-previous-state exceptions. It
 * also holds a flag mask describing the state and offers helpers that choose between 2D and 3D
 * counterpart states. MyStart must run before any other member, because nearly every helper reads
 * the cached references; it also resets StateFlags to Default, so flags must be set after it. The
 * 2D/3D choosers read this state's own Is2DState flag, so the answer depends on which state asks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Contains state specific to Player character states
/// </summary>
[Serializable]
public class PlayerState : CharState
{
    /// <summary>
    /// Serialized per state: a default cross-fade plus exceptions keyed by the previous state.
    /// </summary>
    [Serializable]
    public class DefaultAnimatorStateItem
    {
        /// <summary>
        /// Pairs a previous state with the cross-fade duration to use when coming from that state.
        /// </summary>
        [Serializable]
        public class StateTransitionDurationPair
        {
            public PlayerStateSerializedReference PreviousPlayerState;
            public float CrossFadeFixedTimeDuration;
        }

        /// <summary>
        /// Fixed-time cross-fade duration in seconds and the start offset, used when no exception
        /// matches.
        /// </summary>
        public float CrossFadeFixedTimeDuration = 0.2f;
        public float CrossFadeFixedTimeStart = 0.0f;

        /// <summary>
        /// Not serialized; it must be assigned before StartTransition unless every call passes an
        /// override.
        /// </summary>
        [System.NonSerialized]
        public PlayerAnimationHashItem AnimationHashItem;

        [Header("Exceptions from previous state")]
        public List<StateTransitionDurationPair> TransitionExceptions = new List<StateTransitionDurationPair>();

        /// <summary>
        /// Play animation with specific transition to use
        /// </summary>
        private PlayerAnimationTransition mPlayerAnimationTransition;

        public void MyStart(PlayerAnimationTransition playerAnimationTransition)
        {
            mPlayerAnimationTransition = playerAnimationTransition;
        }

        /// <summary>
        /// Resolves the duration and start time, then cross-fades. Exceptions are scanned in list
        /// order, and the first whose state hash equals the previous state's hash wins; a match
        /// also forces the start offset to 0. For example, defaults of 0.2 s from 0.0 with an
        /// exception of 0.05 for the previous state give 0.05 s from 0. With a null previous state
        /// the defaults are used.
        /// </summary>
        public void StartTransition(
            CharState previousState,
            PlayerAnimationHashItem animationHashItemOverride = null)
        {
            float resolvedCrossFadeFixedTimeDuration = CrossFadeFixedTimeDuration;
            float resolvedCrossFadeFixedTimeStart = CrossFadeFixedTimeStart;

            if(previousState != null)
            {
                int previousStateHash = previousState.Hash;
                
                for (int i = 0; i < TransitionExceptions.Count; ++i)
                {
                    StateTransitionDurationPair transitionExceptionEntry = TransitionExceptions[i];
                    if (transitionExceptionEntry.PreviousPlayerState.PlayerStateHash == previousStateHash)
                    {
                        resolvedCrossFadeFixedTimeDuration =
                            transitionExceptionEntry.CrossFadeFixedTimeDuration;
                        resolvedCrossFadeFixedTimeStart = 0;
                        break;
                    }
                }
            }

            // An override hash item replaces AnimationHashItem for this call only.
            PlayerAnimationHashItem useOnlyMe = 
                animationHashItemOverride == null 
                ? AnimationHashItem 
                : animationHashItemOverride;
            mPlayerAnimationTransition.CrossFadeInFixedTime(
                useOnlyMe,
                resolvedCrossFadeFixedTimeDuration,
                resolvedCrossFadeFixedTimeStart);
        }
    }

    public DefaultAnimatorStateItem DefaultAnimatorState;

    /// <summary>
    /// NonSerialized references, filled in by MyStart from PlayerLogic.
    /// </summary>
    [System.NonSerialized]
    public PlayerLogic logic;
    [System.NonSerialized]
    public PlayerMotion motion;
    [System.NonSerialized]
    public PlayerAnimationTransition animationTransition;
    [System.NonSerialized]
    public CharStateLogic stateLogic;

    // Quick access variables
    [System.NonSerialized]
    public PlayerStates states;
    [System.NonSerialized]
    public PlayerStatesCommon statesCommon;
    [System.NonSerialized]
    public PlayerInputStore inputStore;
    [System.NonSerialized]
    public PlayerJump jump;
    [System.NonSerialized]
    public PlayerRotate rotate;
    [System.NonSerialized]
    public PlayerGround ground;
    [System.NonSerialized]
    public PlayerGroundTracker groundTracker;    
    [System.NonSerialized]
    public VelocityCache velocityCache;
    [System.NonSerialized]
    public PlayerJoints joints;
    [System.NonSerialized]
    public PlayerLerpSets lerpSets;
    [System.NonSerialized]
    public PlayerSpeedSets speedSets;
    [System.NonSerialized]
    public PlayerJumpStatsSets jumpStatsSets;
    [System.NonSerialized]
    public PlayerGravitySets gravitySets;
    [System.NonSerialized]
    public PlayerFX playerFX;
    [System.NonSerialized]
    public PlayerMotionWater motionWater;
    [System.NonSerialized]
    public PlayerSquash squash;
    [System.NonSerialized]
    public PlayerSwingingRope swingingRope;

    [System.NonSerialized]
    public Rigidbody MyRigidbody;
    [System.NonSerialized]
    public RigidbodyMover MyRigidbodyMover;
    [System.NonSerialized]
    public Transform MyTransform;
    [System.NonSerialized]
    public CapsuleCollider MyCapsuleCollider;
    [System.NonSerialized]
    public CapsuleController MyCapsuleController;
    [System.NonSerialized]
    public WaterStateMonitor MyWaterStateMonitor;
    [System.NonSerialized]
    public Health MyHealth;
    [System.NonSerialized]
    public VisualEffects MyVisualEffects;
    [System.NonSerialized]
    public PlayerOnAnimatorMoveReceiver MyPlayerOnAnimatorMoveReceiver;
    [System.NonSerialized]
    public PlayerAbilities MyPlayerAbilities;
    [System.NonSerialized]
    public PlayerXFModels MyPlayerXFModels;
    [System.NonSerialized]
    public PlayerAttacker MyPlayerAttacker;
    [System.NonSerialized]
    public PlayerAttackableColliders MyPlayerAttackableColliders;

    /// <summary>
    /// Set once by MyStart and only readable from outside.
    /// </summary>
    public ObjectSurfaceTracker MyObjectSurfaceTracker { get; private set; }      
    [System.NonSerialized]
    public StateFlagMask StateFlags;

    /// <summary>
    /// Per-instance helpers created together with the object, independent of MyStart.
    /// </summary>
    protected readonly StateLogger logger = new StateLogger();
    protected readonly StateFrame frame = new StateFrame();

    public void MyStart(GameObject playerObject)
    {
        // Every reference below comes from this PlayerLogic component, so the player object must
        // have one.
        logic = playerObject.GetComponent<PlayerLogic>();
        motion = logic.Motion;
        animationTransition = logic.Transition;

        stateLogic = logic.StateLogic;

        states = logic.States;
        statesCommon = logic.States.Common;

        // Quick access variables
        inputStore = logic.InputStore;
        jump = logic.Jump;
        rotate = logic.Rotate;
        ground = logic.Ground;
        groundTracker = logic.GroundTracker;
        
        velocityCache = logic.VelocityCache;
        joints = logic.Joints;
        lerpSets = logic.LerpSets;
        speedSets = logic.SpeedSets;
        jumpStatsSets = logic.JumpStatSets;
        gravitySets = logic.GravitySets;
        playerFX = logic.PlayerFX;
        motionWater = logic.MotionWater;
        swingingRope = logic.SwingingRope;

        // The Transform is taken from the object itself rather than from PlayerLogic.
        MyTransform = playerObject.GetComponent<Transform>();
        MyRigidbody = logic.MyRigidbody;
        MyRigidbodyMover = logic.MyRigidbodyMover;
        MyCapsuleCollider = logic.MyCapsuleCollider;
        MyHealth = logic.MyHealth;
        MyCapsuleController = logic.MyCapsuleController;
        MyWaterStateMonitor = logic.MyWaterStateMonitor;

        MyPlayerAttacker = logic.MyPlayerAttacker;
        MyPlayerXFModels = logic.MyPlayerXFModels;
        MyPlayerAttackableColliders = logic.MyPlayerAttackableColliders;

        MyVisualEffects = logic.MyVisualEffects;
        MyPlayerOnAnimatorMoveReceiver = logic.MyPlayerOnAnimatorMoveReceiver;
        MyPlayerAbilities = logic.MyPlayerAbilities;

        MyObjectSurfaceTracker = logic.ObjectSurfaceTracker;
        squash = logic.Squash;

        // Gives the default animator item its transition helper, which StartTransition needs.
        DefaultAnimatorState.MyStart(animationTransition);

        // A new mask set to Default, meaning no flags are set.
        StateFlags = new StateFlagMask();
        StateFlags.SetMaskFull(StateFlagMask.Flags.Default);
    }

    /// <summary>
    /// Which animator sub state layer hit react node we want to use for a state.
    /// For example, aerial states use a "fall down" hit react.
    /// </summary>
    public virtual int GetHitReactAnimatorSubStateIndex()
    {
        // Default index 1; states override this to pick a different hit-react node.
        return 1;
    }

    /// <summary>
    /// Disable rotation for specific states like the tongue.
    /// </summary>
    public virtual bool GetRotationWriteEnabled()
    {
        // True by default; a state overrides this with false to keep rotation from being written.
        return true;
    }

    /// <summary>
    /// Determine if Player has ANY speed currently.
    /// Based on:
    /// If nav mesh agent asks to move,
    /// Else, current velocity or
    /// target velocity is over a threshold.
    /// 
    /// Use "SqrMagnitude" to compare velocities.
    /// </summary>
    protected bool IsState3DVelocityOverSqrThreshold(float currentVelocitySqrThreshold)
    {
        float targetVelocitySqrMagnitude;

        // If Player has an input move request through nav mesh
        if(logic.MyPlayerAsk.IsMovingOnNavMesh)
        {
            UnityEngine.AI.NavMeshAgent playerNavMeshAgent = logic.MyPlayerNavMeshAgent;
            targetVelocitySqrMagnitude = MoveMath.SqrMagnitudeXZ(
                playerNavMeshAgent.transform.InverseTransformDirection(playerNavMeshAgent.velocity)
            );
        }
        // Else use normal move input
        else
        {
            targetVelocitySqrMagnitude = MoveMath.SqrMagnitudeXZ(motion.ModeLerping.VelocityTarget);
        }

        float currentVelocitySqrMagnitude = MoveMath.SqrMagnitudeXZ(motion.ModeLerping.VelocityCurrent);
        // Any non-zero target counts, whereas the current velocity must exceed the threshold. For
        // example, a threshold of 0.25 requires a current XZ speed above 0.5.
        return targetVelocitySqrMagnitude > 0 || currentVelocitySqrMagnitude > currentVelocitySqrThreshold;
    }

    // Input helper functions

    protected bool IsInputPressedDown(InputButton button)
    {
        return button.isPressedDown;
    }

    /// <summary>
    /// The default window is 0.2 seconds.
    /// </summary>
    protected bool IsInputPressedDownRecently(InputButton button, float withinLastSeconds = 0.2f)
    {
        return button.IsPressedDownRecently(withinLastSeconds);
    }

    protected bool IsInputHeld(InputTrigger trigger)
    {
        return trigger.isHeld;
    }

    protected bool IsInputHeld(InputButton button)
    {
        return button.isHeld;
    }

    protected bool IsValidGroundCheck()
    {
        // Being grounded only counts when TickLog reports that this is not a consecutive update.
        return !logic.TickLog.IsConsecutiveUpdate() && ground.IsGrounded;
    }


    /*
     * State Flags
     */

    public bool IsMaskFlagAllSet(StateFlagMask.Flags maskFlag)
    {
        // True only when every bit in maskFlag is set; Default (0) is always true.
        return StateFlags.IsMaskFlagAllSet(maskFlag);
    }

    public bool IsMaskFlagAnySet(StateFlagMask.Flags maskFlag)
    {
        // True when at least one bit is set; Default (0) is always false.
        return StateFlags.IsMaskFlagAnySet(maskFlag);
    }

    /*
     * Wrapper around logic
     */

    public PlayerState Choose2Dor3DState(CharState state2D, CharState state3D)
    {        
        // Uses 'as', so a counterpart that is not a PlayerState comes back as null instead of
        // throwing.
        return IsMaskFlagAllSet(StateFlagMask.Flags.Is2DState) 
            ? state2D as PlayerState
            : state3D as PlayerState;        
    }

    public PlayerState GetPlayerStateIdle()
    {
        return Choose2Dor3DState(states.State2DIdle, states.State3DIdle);
    }

    public PlayerState GetPlayerStateFall()
    {
        return Choose2Dor3DState(states.State2DFall, states.State3DFall);
    }

    public PlayerState GetPlayerStateMotion()
    {
        return Choose2Dor3DState(states.State2DMotion, states.State3DMotion);
    }

    public PlayerState GetPlayerStatePlayAnim()
    {
        // The 3D branch uses StatePlayAnim, which has no 3D prefix.
        return Choose2Dor3DState(states.State2DPlayAnim, states.StatePlayAnim);
    }

    public PlayerStatePickupCommon GetPlayerStatePickup()
    {
        // Pickup uses separate common objects rather than states, so it bypasses
        // Choose2Dor3DState.
        return IsMaskFlagAllSet(StateFlagMask.Flags.Is2DState) 
            ? states.Common.Common2DPickup
            : states.Common.Common3DPickup;
    }

    public PlayerState GetPlayerStateCrouch()
    {
        // There is no 3D crouch here; 3D callers get the 3D idle state.
        return Choose2Dor3DState(states.State2DCrouch, states.State3DIdle);
    }

    public PlayerState GetPlayerStateSwim()
    {
        // Gives the same result as GetPlayerStateSwimIdle: 2D goes to the underwater motion state,
        // 3D to the surface idle state.
        return Choose2Dor3DState(
            GetPlayerState2DSwimUnderwaterIdle(),
            GetPlayerState3DSwimSurfaceIdle()
        );
    }

    public PlayerState GetPlayerStateKnockback()
    {
        return Choose2Dor3DState(
            GetPlayerState2DKnockback(),
            states.State3DKnockback
        );
    }

    public PlayerState GetPlayerStateSwimIdle()
    {
        return Choose2Dor3DState(
            GetPlayerState2DSwimUnderwaterIdle(),
            GetPlayerState3DSwimSurfaceIdle()
        );
    }

    public PlayerState GetPlayerState2DKnockback()
    {
        // While in a zipwire state, the zipwire supplies its own knockback state instead of the
        // generic 2D one.
        if(states.Common.Common2DZipwire.IsInZipwireState())
        {
            return states.Common.Common2DZipwire.GetKnockbackState();
        }
        return states.State2DKnockback;
    }

    /*
     * Determine Idle or Motion state for 2D or 3D
     */

    public PlayerState GetPlayerStateIdleOrMotion()
    {
        // Both arguments are evaluated before the choice, so the 2D and 3D checks both run
        // regardless of this state's dimension.
        return Choose2Dor3DState(GetPlayerState2DIdleOrMotion(), GetPlayerState3DIdleOrMotion());
    }    

    public PlayerState GetPlayerState2DFallIdleOrMotion()
    {
        // A required fall takes precedence over idle or motion.
        if(states.State2DFall.IsFallRequired())
        {
            return states.State2DFall;
        }
        return GetPlayerState2DIdleOrMotion();
    }

    public PlayerState GetPlayerState2DIdleOrMotion()
    {
        // Priority order: limited headroom forces crouch, then idle, else motion.
        if (logic.Headroom.IsAvailableHeadroomLimited())
        {
            return states.State2DCrouch;
        }

        // Idle is returned when the idle state's check returns true; otherwise the result is
        // motion.
        if (states.State2DIdle.IsConsideredMovingEnoughToSwitchIntoIdle())
        {
            return states.State2DIdle;
        }

        return states.State2DMotion;
    }

    public PlayerState GetPlayerState3DFallIdleOrMotion()
    {
        if (states.State3DFall.IsFallRequired())
        {
            return states.State3DFall;
        }
        return GetPlayerState3DIdleOrMotion();
    }

    /// <summary>
    /// Get Idle or Motion for 3D Ground State (not swimming)
    /// </summary>
    public PlayerState GetPlayerState3DIdleOrMotion()
    {
        // Idle when the 3D idle state judges the move speed to be idle, else motion; swimming is
        // not considered here.
        if(states.State3DIdle.IsMoveSpeedIndicatingIdle())
        {
            return states.State3DIdle;
        }
        
        return states.State3DMotion;
    }

    public CharState GetPlayerState2DSwimUnderwaterIdle()
    {
        return states.State2DSwimUnderwaterV2Motion;
    }

    public CharState GetPlayerState2DJump()
    {
        // The sticky jump is chosen when its depth check passes; otherwise the normal 2D jump is
        // used.
        if (states.State2DJumpSticky.IsConsideredDeepEnough())
        {
            return states.State2DJumpSticky;
        }
        return states.State2DJump;
    }

    public CharState GetPlayerState3DSwimSurfaceIdle()
    {
        return states.State3DSwimSurfaceIdle;
    }

    // Other shortcuts

    public void SetAnimatorParameter(
        PlayerAnimationHashItem playerAnimationHashItem, 
        bool onOff)
    {
        // Writes a bool parameter on whichever animator GetAnimatorCurrent returns at call time.
        MyPlayerXFModels.GetAnimatorCurrent().SetBool(
            playerAnimationHashItem.Hash, onOff);
    }

    public void StateEnterSetAnimatorParameter(
        PlayerAnimationHashItem playerAnimationHashItem)
    {
        SetAnimatorParameter(playerAnimationHashItem, true);
    }

    public void StateExitClearAnimatorParameter(
        PlayerAnimationHashItem playerAnimationHashItem)
    {
        SetAnimatorParameter(playerAnimationHashItem, false);
    }

    public void StateEnterStartDefaultAnimation(
        CharState fromState,
        CharState toState,
        PlayerAnimationHashItem animationHashItemOverride = null)
    {
        // Direct casts: null passes through, but a CharState that is not a PlayerState throws
        // InvalidCastException.
        PlayerState fromPlayerState = (PlayerState)fromState;
        PlayerState toPlayerState = (PlayerState)toState;

        // Both flags are read from the target and previous states, not from this state.
        bool isTargetIdle = toPlayerState != null && toPlayerState.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.IsIdleState);
        bool doesPreviousForceIdleWithCurrentAnimation = fromPlayerState != null && fromPlayerState.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.EnterIdleWithCurrentAnimation);
        // When entering an idle state from one flagged EnterIdleWithCurrentAnimation, no
        // transition is started, so the current animation keeps playing. Every other case
        // cross-fades using this state's default item.
        if (isTargetIdle && doesPreviousForceIdleWithCurrentAnimation)
        {
            /*
             * Demonstrated in "RollToStand" cases to NOT trigger an animation
             * when transitioning to Idle.
             */
            if (fromPlayerState.logic.Transition.IsLoggingEnabled)
            {
            }
        }
        else
        {
            DefaultAnimatorState.StartTransition(
                fromState,
                animationHashItemOverride);
        }
    }
}
