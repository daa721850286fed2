/*
 * Falling state after a cannon launch. It runs the shared 2D, jump-on, fall and cannon enter
 * checks in that order and undoes them in reverse on exit. While falling it tracks vertical
 * velocity so the cannon capsule is dropped to default once upward travel ends. Any non-trigger
 * collision hands off to the 2D fall idle-or-motion state.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerState2DGrappleCannonFall : PlayerState
{
    /// <summary>
    /// Vertical velocity from the previous fixed step, seeded on enter so the first comparison has
    /// a baseline.
    /// </summary>
    private float mPreviousVelocityY;

    public override void StateEnter(CharState fromState)
    {
        statesCommon.Common2DMain.StateEnterCheck(fromState, this);
        statesCommon.Common2DJumpOn.StateEnterCheck(fromState, this, false);
        statesCommon.CommonFall.StateEnterCheck(this);
        statesCommon.Common2DGrappleCannon.StateEnterCheck(fromState, this);

        rotate.SetMode(PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw);

        StateEnterStartDefaultAnimation(fromState, this);

        mPreviousVelocityY = velocityCache.GetVelocityY();
    }

    public override void StateUpdate()
    {
        statesCommon.Common2DJumpOn.StateUpdate(this);

        if (statesCommon.CommonFall.StateUpdate2D(PlayerStateFallCommon.UpdateFlags.UpdateFlagsDefault2D))
        {
            return;
        }
    }

    public override void StateFixedUpdate()
    {
        base.StateFixedUpdate();

        if (statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions())
        {
            return;
        }

        float currentVelocityY = velocityCache.GetVelocityY();

        // Fires on the step that crosses the apex: for example, 0.3 followed by -0.1 switches to
        // the default capsule. A fall entered already descending does not trigger it on its first
        // step.
        if (mPreviousVelocityY > 0 && currentVelocityY <= 0)
        {
            MyCapsuleController.SetTargetConfigDefault();
        }

        mPreviousVelocityY = currentVelocityY;
    }

    public override void StateExit(CharState intoState)
    {
        statesCommon.Common2DGrappleCannon.StateExitCheck(intoState, this);
        statesCommon.CommonFall.StateExitCheck();
        statesCommon.Common2DJumpOn.StateExitCheck(intoState, this);
        statesCommon.Common2DMain.StateExitCheck(intoState, this);
    }

    public override void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.isTrigger)
        {
            return;
        }

        stateLogic.SetState(GetPlayerState2DFallIdleOrMotion());
    }
}
