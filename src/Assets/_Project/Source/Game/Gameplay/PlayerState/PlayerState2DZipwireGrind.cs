/*
 * Grind (on top of the wire) variant of the zipwire motion state. It drops into hang when there is
 * no room above, or when hang can be entered and animation allows a change. Jumping goes to 2D
 * jump.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState2DZipwireGrind : PlayerState2DZipwireMotionState
{
    public override void StateEnter(CharState fromState)
    {
        // Must be called to conditionally run common code
        base.StateEnter(fromState);
    }

    public override void StateFixedUpdate()
    {
        // Must be called to conditionally run common code
        base.StateFixedUpdate();

        // && binds tighter than ||, so a blocked space above forces hang even while the transition
        // animation is still running.
        if (!HasRoom() || states.State2DZipwireHang.CanTransitionToState() && CanTransitionToOtherMotionState)
        {
            stateLogic.SetState(states.State2DZipwireHang);
        }
    }

    public override PlayerState GetKnockbackState()
    {
        return states.State2DZipwireGrindKnockback;
    }

    public bool HasRoom()
    {
        return HasRoomInDirection(Vector3.up);
    }

    protected override PlayerState GetJumpState()
    {
        return states.State2DJump;
    }
}
