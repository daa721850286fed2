/*
 * 2D rebound after a ground pound, supplying 2D fall, motion and jump-on states and animation
 * hashes to the shared rebound base. Each enter restarts a countdown from
 * InitialIgnoreGroundPoundDuration. Each fall update counts it down, and while it is above zero
 * adds a flag that skips the transition to ground pound on top of the default 2D flags.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerState2DGroundPoundRebound : PlayerStateGroundPoundRebound
{
    /// <summary>
    /// Hashed once for the class rather than on each use.
    /// </summary>
    private static readonly int s2DGroundPoundReboundAnimationStateHash = Animator.StringToHash("2DGroundPoundRebound");

    private float InitialIgnoreGroundPoundCountdown;

    [Tooltip("Ignore certain moves for this initial duration - e.g. ignore the ground pound so we (generally) can't restart it until we complete our rebound.")]
    public float InitialIgnoreGroundPoundDuration = 0.6f;

    protected override PlayerState FallState => states.State2DFall;
    protected override PlayerState MotionState => GetPlayerState2DIdleOrMotion();
    protected override PlayerStateJumpOnCommon StateCommonJumpOn => states.Common.Common2DJumpOn;

    protected override int GroundPoundReboundAnimationStateHash => s2DGroundPoundReboundAnimationStateHash;
    protected override PlayerAnimationHashItem ReboundAnimationHashItemOverride => PlayerAnimationHash.AnimatorState2DGroundPoundReboundCharged;

    public override void StateFixedUpdate()
    {
        base.StateFixedUpdate();

        if (statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions())
        {
            return;
        }
    }

    protected override void CommonMainStateEnterCheck(CharState fromState)
    {
        states.Common.Common2DMain.StateEnterCheck(fromState, this);

        // Restarted on every enter so each rebound gets the full ignore window.
        InitialIgnoreGroundPoundCountdown = InitialIgnoreGroundPoundDuration;
    }

    protected override void CommonMainStateExitCheck(CharState intoState)
    {
        states.Common.Common2DMain.StateExitCheck(intoState, this);
    }


    protected override bool UpdateStateCommonFall()
    {
        // The countdown runs before the flags are built, so the update on which it reaches zero
        // already allows ground pound.
        MoveMath.CountdownToZero(ref InitialIgnoreGroundPoundCountdown);

        PlayerStateFallCommon.UpdateFlags.Flags updateFlagsInitialIgnore =
            InitialIgnoreGroundPoundCountdown > 0 ?
            PlayerStateFallCommon.UpdateFlags.Flags.SkipTransitionIdleOrMoveIdleToGroundPound :
            PlayerStateFallCommon.UpdateFlags.Flags.None;

        PlayerStateFallCommon.UpdateFlags.Flags updateFlags =
            PlayerStateFallCommon.UpdateFlags.GetFlags(PlayerStateFallCommon.UpdateFlags.UpdateFlagsDefault2D, updateFlagsInitialIgnore);

        return states.Common.CommonFall.StateUpdate2D(updateFlags);
    }
}
