/*
 * Handles a jump out of sticky goo in 2D. Entry stops the ground from holding the player, pushes
 * the sticky gravity set and adds InGooForce upward. After MinStateTime the fixed update moves to
 * sticky motion or to falling. Exit restores ground sticking, clears any Y gravity override and
 * pops the same gravity set, so the push and pop stay paired.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState2DJumpSticky : PlayerState
{
    public float MinStateTime;
    
    public float InGooForce;
    
    public float GooDepthForExitJump = 0.1f;

    private float mStateTime;

    #region State Events
    public override void StateStart()
    {
        base.StateStart();
    }

    public override void StateEnter(CharState fromState)
    {
        base.StateEnter(fromState);
        states.Common.Common2DMain.StateEnterCheck(fromState, this);

        ground.StickToGround = false;
        ground.SetPlayerJumped();

        gravitySets.Push(gravitySets.Gravity2DSticky);

        // Counted down in StateFixedUpdate. Once it reaches zero, the state leaves on that same
        // step.
        mStateTime = MinStateTime;

        // The upward force is added to the current velocity rather than replacing it.
        velocityCache.AddToVelocity(Vector3.up * InGooForce);

        StateEnterStartDefaultAnimation(fromState, this, null);
    }

    /// <summary>
    /// The comparison is strict: a depth exactly equal to GooDepthForExitJump, such as 0.1 with the
    /// default, does not count as deep enough.
    /// </summary>
    public bool IsConsideredDeepEnough()
    {
        return logic.MyStickyAreaTracker.GetStickyDepth() > GooDepthForExitJump;
    }

    public override void StateFixedUpdate()
    {
        base.StateFixedUpdate();
        if (statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions()) return;

        mStateTime -= Time.deltaTime;
        // Landing back on a sticky surface leads to sticky motion. Otherwise the player goes to
        // the 2D fall, idle or motion state.
        if (mStateTime <= 0)
        {
            if (logic.ObjectSurfaceTracker.IsOnStickySurface())
            {
                logic.StateLogic.SetState(states.State2DMotionSticky);
            }
            else
            {
                logic.StateLogic.SetState(GetPlayerState2DFallIdleOrMotion());
            }
        }
    }

    public override void StateExit(CharState intoState)
    {
        base.StateExit(intoState);
        ground.StickToGround = true;
        motion.MotionY.SetGravityOverride(false, 0f);

        states.Common.Common2DMain.StateExitCheck(intoState, this);

        gravitySets.Pop(gravitySets.Gravity2DSticky);
    }
    #endregion
}
