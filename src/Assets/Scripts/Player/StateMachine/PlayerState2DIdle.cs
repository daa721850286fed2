/*
 * Runs the player's grounded idle state in 2D. On entry it sets the rotation mode, edge detection
 * and the idle animator parameters. Each frame it first refreshes an edge-lean sub-state, which
 * sets both the capsule shape and the lean animation, and then checks a priority list of exits
 * into other states. CalculateWantedMotionZone sorts target and current horizontal speed into
 * zones. It is public, so other states can call IsConsideredMovingEnoughToSwitchIntoIdle to decide
 * when to enter idle. StateExit undoes the rotation, edge detection and capsule changes made while
 * idle.
 */
using System;
using UnityEngine;
using Weedle;

[Serializable]
public class PlayerState2DIdle : PlayerState
{
    #region Public Fields

    /// <summary>
    /// When on, SetSubState logs every sub-state change with the old and new values.
    /// </summary>
    public DevBool IsSubStateLoggingEnabled;

    public bool IsCalculateWantedMotionZoneLoggingEnabled;

    /// <summary>
    /// UpdateSubState applies this capsule while the ground reports an edge. Otherwise it restores
    /// the default capsule, and StateExit restores it too.
    /// </summary>
    [Header("Capsule Collider")]
    [Tooltip("A largely reduced radius capsule to force the player to fall down when hanging over an edge")]
    public CapsuleControllerConfig EdgeCapsuleConfig;

    #endregion

    #region Private Fields

    /// <summary>
    /// Neither StateEnter nor StateExit resets this, so it keeps its value between visits.
    /// UpdateSubState calls SetSubState only when the wanted sub-state differs from the stored one.
    /// </summary>
    private SubStates mSubState;
    /// <summary>
    /// Fetched on every StateEnter before SetupSubState, because SetSubState writes animator
    /// parameters through it.
    /// </summary>
    private Animator mAnimator;

    #endregion

    #region Public Properties

    /// <summary>
    /// CalculateWantedMotionZone compares this threshold squared with the squared horizontal speed.
    /// For example, 0.7 becomes 0.49.
    /// </summary>
    [Header("When no input but still moving...")]
    [Tooltip("'StaticIdle' - When the velocity is below this value, we'll enter the static idle.")]
    public float MotionZoneStaticIdleVelocityThreshold = 0.7f;

    /// <summary>
    /// Squared for the same comparison: 10.01 becomes about 100.2. Speeds between the two
    /// thresholds keep motion, and speeds at or above this one give the sliding zone.
    /// </summary>
    [Tooltip("'KeepMotion' - When the velocity is below this value, we'll keep moving. When greater than this we will likely be sliding.")]
    public float MotionZoneKeepMotionVelocityThreshold = 10.01f;

    [Header("Platform Idle Conditions")]
    public float PlatformIdleExternalForceMinVelocityThreshold = 0.01f;

    public float PlatformIdleExitAfterStaticDuration = 0.5f;

    #endregion

    #region Sub-Types

    private enum SubStates
    {
        None,
        DefaultIdle,
        LeaningForward,
    }

    /// <summary>
    /// Integer values written into the animator's idle sub-state parameter by SetSubState.
    /// </summary>
    private class AnimationSubStates
    {
        public const int None = 0;
        public const int Default = 1;
        public const int LeanEdge = 3;
        public const int DeathEdge = 4;
    }

    /// <summary>
    /// WantToMove wins whenever there is any target velocity. The three stop zones are chosen only
    /// from the current speed.
    /// </summary>
    public enum MotionZones
    {
        WantToMove,
        WantToStopSoEnterSlidingIdle,
        WantToStopSoKeepMotion,
        WantToStopSoEnterStaticIdle,
    }

    #endregion

    /// <summary>
    /// Logs the change, runs exit handling for the old sub-state (only None writes anything,
    /// setting Default), then runs entry handling for the new one. The stored sub-state is updated
    /// last.
    /// </summary>
    private void SetSubState(SubStates newState)
    {
        if (IsSubStateLoggingEnabled)
        {
            NLog.Debug("Sub-state change: {0} -> {1}", mSubState, newState);
        }

        switch (mSubState)
        {
            case SubStates.None:
                PlayerAnimationHash.ParameterAnimationSubStateIdle.SetInt(mAnimator, AnimationSubStates.Default);
                break;
            case SubStates.DefaultIdle:
                break;
            case SubStates.LeaningForward:
                break;
        }

        switch (newState)
        {
            case SubStates.None:
                PlayerAnimationHash.ParameterAnimationSubStateIdle.SetInt(mAnimator, AnimationSubStates.Default);
                break;
            case SubStates.DefaultIdle:
                PlayerAnimationHash.ParameterAnimationSubStateIdle.SetInt(mAnimator, AnimationSubStates.Default);
                break;
            case SubStates.LeaningForward:
                // DeathEdge is chosen when the measured edge height reaches the edge-detection
                // raycast distance, less Epsilon. For example, with a raycast distance of 5, an
                // edge height of 5 gives DeathEdge and a height of 3 gives LeanEdge.
                bool isDeath = ground.EdgeHeight >= ground.RaycastDistanceEdgeDetection - Mathf.Epsilon;
                PlayerAnimationHash.ParameterAnimationSubStateIdle.SetInt(mAnimator,
                    !isDeath ? AnimationSubStates.LeanEdge : AnimationSubStates.DeathEdge);
                break;
        }

        mSubState = newState;
    }

    public override void StateEnter(CharState fromState)
    {
        // WARNING: Must be called before any other stuff in StateEnter
        statesCommon.Common2DMain.StateEnterCheck(fromState, this);

        rotate.SetMode(PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw);

        statesCommon.Common2DNetting.TrySetGroundedFromNetting();
        StateEnterSetAnimatorParameter(PlayerAnimationHash.Parameter2DInStateIdle);

        // Must come before SetupSubState, which may call SetSubState and write to this animator.
        mAnimator = MyPlayerXFModels.GetAnimatorCurrent();

        SetupSubState();

        // Edge detection stays on for the whole idle state. StateExit sets it back to None.
        ground.SetEdgeDetectionMode(PlayerGround.EdgeDetectionMode.EdgeDetection);

        PlayerAnimationHash.ParameterState2DIdleTrigger.SetTrigger(mAnimator);

        squash.SetIgnoreSquashThisFrame();
    }

    /// <summary>
    /// The sub-state is refreshed before transitions are checked. Carry and throw updates run after
    /// that, including on a frame where a transition was just requested.
    /// </summary>
    public override void StateUpdate()
    {
        UpdateSubState();

        UpdateStateTransitions();

        states.Common.CommonCarry.StateUpdate(this, CarryBehaviourFlag.CanPick | CarryBehaviourFlag.CanThrow);
        states.Common.CommonLayleeThrow.StateUpdate(this);
    }

    /// <summary>
    /// Checks run in priority order, and the first match switches state and returns. A jump press
    /// therefore beats every other exit, and plain motion is considered last, only when nothing
    /// else applies.
    /// </summary>
    private void UpdateStateTransitions()
    {
        if (jump.isJumpTriggered(false))
        {
            stateLogic.SetState(GetPlayerState2DJump());
            return;
        }

        if (statesCommon.Common2DSwimUnderwater.IsUnderwaterDepthIndicatingSwimEnter())
        {
            stateLogic.SetState(GetPlayerState2DSwimUnderwaterIdle());
            return;
        }

        if (states.State2DWallLean.TryEnterState())
        {
            return;
        }

        if (states.State2DBasicAttack.TryEnterStandOrRollAttackState())
        {
            return;
        }

        if (statesCommon.Common2DNetting.IsMoveActivated())
        {
            stateLogic.SetState(states.State2DNettingMotion);
            return;
        }

        if (states.State2DSlipSlope.IsMoveActivated(false))
        {
            stateLogic.SetState(states.State2DSlipSlope);
            return;
        }

        if (states.State2DSwimShallowWater.IsInShallowWater())
        {
            stateLogic.SetState(states.State2DSwimShallowWater);
            return;
        }

        if (states.State2DCrouch.IsMoveActivated())
        {
            stateLogic.SetState(states.State2DCrouch);
            return;
        }

        if (states.State2DFreefall.TryEnterState())
        {
            return;
        }

        if (states.State2DSuperSonar.TryEnterState())
        {
            return;
        }

        if (statesCommon.Common2DScrewThis.TryEnterState())
        {
            return;
        }

        // True only when some target velocity exists (the WantToMove zone). Sliding or leftover
        // motion alone does not leave idle.
        if (IsConsideredMovingEnoughToSwitchOutOfIdle())
        {
            stateLogic.SetState(states.State2DMotion);
        }
    }

    /// <summary>
    /// The shared fixed-update transitions take precedence. After them, a sticky surface is checked
    /// before a required fall.
    /// </summary>
    public override void StateFixedUpdate()
    {
        base.StateFixedUpdate();
        if (statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions()) return;

        if (logic.ObjectSurfaceTracker.IsOnStickySurface())
        {
            stateLogic.SetState(states.State2DMotionSticky);
        }
        else if (states.State2DFall.IsFallRequired())
        {
            stateLogic.SetState(states.State2DFall);
        }
    }

    /// <summary>
    /// Reverses the rotation mode, edge detection and capsule changes made on entry and during
    /// UpdateSubState.
    /// </summary>
    public override void StateExit(CharState intoState)
    {
        rotate.SetMode(PlayerRotate.Modes.Mode2DDefault);

        ground.SetEdgeDetectionMode(PlayerGround.EdgeDetectionMode.None);
        MyCapsuleController.SetTargetConfigDefault();

        // The trigger is reset only while the animator is active and enabled.
        if (mAnimator.isActiveAndEnabled)
        {
            PlayerAnimationHash.ParameterState2DIdleTrigger.ResetTrigger(mAnimator);
        }

        statesCommon.Common2DMain.StateExitCheck(intoState, this);
        StateExitClearAnimatorParameter(PlayerAnimationHash.Parameter2DInStateIdle);
    }

    /// <summary>
    /// Used by UpdateStateTransitions to leave idle for State2DMotion.
    /// </summary>
    public bool IsConsideredMovingEnoughToSwitchOutOfIdle()
    {
        MotionZones wantedZone = CalculateWantedMotionZone();
        return wantedZone == MotionZones.WantToMove;
    }

    /// <summary>
    /// True only for the static-idle zone, so a player still sliding or keeping motion is not
    /// counted as ready for idle.
    /// </summary>
    public bool IsConsideredMovingEnoughToSwitchIntoIdle()
    {
        MotionZones wantedZone = CalculateWantedMotionZone();
        return wantedZone == MotionZones.WantToStopSoEnterStaticIdle;
    }

    /// <summary>
    /// The target speed is read first: the nav-mesh agent's velocity when moving on the nav mesh,
    /// otherwise the lerping motion's target velocity. Any nonzero target means WantToMove.
    /// Otherwise the current squared horizontal speed picks the zone. For example, a current speed
    /// of 5 gives 25, which lies between 0.49 and about 100.2, so KeepMotion. A speed of 11 gives
    /// 121, so SlidingIdle. A speed of 0.5 gives 0.25, so StaticIdle.
    /// </summary>
    public MotionZones CalculateWantedMotionZone()
    {
        float targetVelocitySqrMagAligned;

        if (logic.MyPlayerAsk.IsMovingOnNavMesh)
        {
            var agent = logic.MyPlayerNavMeshAgent;
            // The agent's velocity is converted into the agent's local space before its XZ squared
            // magnitude is taken.
            Vector3 agentLocalVelocity = agent.transform.InverseTransformDirection(agent.velocity);
            targetVelocitySqrMagAligned = MoveMath.SqrMagnitudeXZ(agentLocalVelocity);
        }
        else
        {
            targetVelocitySqrMagAligned = MoveMath.SqrMagnitudeXZ(motion.ModeLerping.VelocityTarget);
        }

        // There is no dead zone here: even a tiny target velocity counts as wanting to move.
        if (targetVelocitySqrMagAligned > 0)
        {
            return MotionZones.WantToMove;
        }

        float currentVelocitySqrMag = MoveMath.SqrMagnitudeXZ(motion.ModeLerping.VelocityCurrent);
        if (currentVelocitySqrMag < Mathf.Pow(MotionZoneStaticIdleVelocityThreshold, 2))
        {
            return MotionZones.WantToStopSoEnterStaticIdle;
        }
        else if (currentVelocitySqrMag < Mathf.Pow(MotionZoneKeepMotionVelocityThreshold, 2))
        {
            return MotionZones.WantToStopSoKeepMotion;
        }
        else
        {
            return MotionZones.WantToStopSoEnterSlidingIdle;
        }
    }

    private void SetupSubState()
    {
        UpdateSubState();
    }

    /// <summary>
    /// Runs on entry and on every Update. The capsule follows IsOnAnEdge each call. Leaning forward
    /// needs a high edge with the player's forward vector pointing against EdgeDirection (negative
    /// dot product). Every other case falls back to DefaultIdle.
    /// </summary>
    private void UpdateSubState()
    {
        if (ground.IsOnAnEdge)
        {
            MyCapsuleController.SetTargetConfig(EdgeCapsuleConfig);
        }
        else
        {
            MyCapsuleController.SetTargetConfigDefault();
        }

        if (ground.IsOnAHighEdge && Vector3.Dot(MyTransform.forward, ground.EdgeDirection) < 0)
        {
            if (mSubState != SubStates.LeaningForward)
            {
                SetSubState(SubStates.LeaningForward);
            }
        }
        else if (mSubState != SubStates.DefaultIdle)
        {
            SetSubState(SubStates.DefaultIdle);
        }
    }
}
