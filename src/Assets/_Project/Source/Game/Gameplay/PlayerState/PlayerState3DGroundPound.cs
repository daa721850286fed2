/*
 * 3D ground pound, configured for the shared ground pound base through overrides. It supplies the
 * 3D gravity set, the follow-up states, rigidbody constraints and the rebound animator hash. The
 * head tracker's look layer is off for the whole pound.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState3DGroundPound : PlayerStateGroundPoundCommon
{
    /// <summary>
    /// Hashed once for all instances.
    /// </summary>
    private static readonly int sAnimatorStateHashGroundPoundRebound = Animator.StringToHash("3DGroundPoundRebound");

    protected override PlayerGravitySet StateGravitySet
    {
        get { return gravitySets.Gravity3DGroundPound; }
    }

    protected override PlayerState MotionState
    {
        get { return states.State3DMotion; }
    }

    protected override PlayerState IdleState
    {
        get { return states.State3DIdle; }
    }

    protected override PlayerState FallState
    {
        get { return states.State3DFall; }
    }

    protected override RigidbodyConstraints DefaultRigidbodyConstraints
    {
        get { return RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ; }
    }

    protected override RigidbodyConstraints MoveDownRigidbodyConstraints
    {
        // While moving down, every rotation and the X and Z positions are frozen, so only vertical
        // movement remains.
        get { return RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ; }
    }

    protected override int AnimatorStateHashGroundPoundRebound
    {
        get { return sAnimatorStateHashGroundPoundRebound; }
    }

    public override void StateEnter(CharState fromState)
    {
        base.StateEnter(fromState);

        logic.MyPlayerItemHeadTracker.EnableLookAnimatorLayer(false);
    }

    public override void StateExit(CharState intoState)
    {
        // Base teardown runs before the look layer is turned back on.
        base.StateExit(intoState);

        logic.MyPlayerItemHeadTracker.EnableLookAnimatorLayer(true);
    }

    protected override bool TryEnterSwimState()
    {
        if (statesCommon.Common3DSwimSurface.IsUnderwaterDepthIndicatingSwimEnter())
        {
            stateLogic.SetState(GetPlayerState3DSwimSurfaceIdle());

            return true;
        }

        return false;
    }

    protected override bool TryEnterSteepSlopeFromGroundPound()
    {
        // Returns the steep-slope state's own result for whether it switched.
        return states.State3DSteepSlope.TrySetState();
    }

    protected override bool IdleStateIsMoveSpeedIndicatingMotion()
    {
        return states.State3DIdle.IsMoveSpeedIndicatingMotion();
    }
}
