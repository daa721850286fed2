/*
 * Climbing state on 2D netting. It hands setup, teardown, animation and clamping to the shared
 * netting helper, and chooses exits to fall, jump, idle or motion.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState2DNettingMotion : PlayerState
{
    [Tooltip("Threshold for stick input for dropping off netting, 0 = left/right, 1 = holding directly down")]
    public float DropOffNettingStickDownThreshold = 0.4f;

    public override void StateEnter(CharState fromState)
    {
        statesCommon.Common2DMain.StateEnterCheck(fromState, this);
        statesCommon.Common2DNetting.StateEnterCheck(fromState, this);
        StateEnterStartDefaultAnimation(fromState, this);
    }

    public override void StateUpdate()
    {
        statesCommon.Common2DNetting.StateUpdate(this);

        // No exit is possible until the wait after an airborne entry has finished.
        if (!statesCommon.Common2DNetting.CanExitNetting())
        {
            return;
        }

        var stickInput = inputStore.MoveStick.InputVectorXZ;

        if (jump.isJumpTriggered(true))
        {
            // Example: stick (0,0,-1) has a dot product of 1, which is above 0.4, so the player
            // falls. A stick of (0.9,0,-0.3) gives 0.3, so the player jumps instead.
            if (inputStore.MoveStick.DPad.Down.IsHeld &&
                    Vector3.Dot(stickInput, new Vector3(0.0f, 0.0f, -1.0f)) > DropOffNettingStickDownThreshold)
            {
                stateLogic.SetState(states.State2DFall);
            }
            else
            {
                stateLogic.SetState(states.State2DJump);
            }
        }
        else if (ground.IsGroundedDetected && inputStore.MoveStick.DPad.Down.IsHeld)
        {
            stateLogic.SetState(GetPlayerState2DIdleOrMotion());
        }
        else if (!statesCommon.Common2DNetting.IsInNettingArea())
        {
            stateLogic.SetState(GetPlayerState2DFallIdleOrMotion());
        }
    }

    public override void StateFixedUpdate()
    {
        base.StateFixedUpdate();
        // Netting bounds are applied before the common fixed-update transitions are evaluated.
        statesCommon.Common2DNetting.StateFixedUpdate();

        if (statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions())
        {
            return;
        }
    }

    public override void StateExit(CharState intoState)
    {
        // Exit checks run in the reverse of the enter order.
        statesCommon.Common2DNetting.StateExitCheck(intoState, this);
        statesCommon.Common2DMain.StateExitCheck(intoState, this);
    }
}
