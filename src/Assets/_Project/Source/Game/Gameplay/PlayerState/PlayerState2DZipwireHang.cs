/*
 * Hanging (under the wire) variant of the zipwire motion state. It is entered while crouch is held
 * and there is room below.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState2DZipwireHang : PlayerState2DZipwireMotionState
{
    public CapsuleControllerConfig CapsuleControllerConfig;

    public override void StateEnter(CharState fromState)
    {
        base.StateEnter(fromState);

        // Swaps the capsule to this state's config on entry; StateExit restores the default.
        MyCapsuleController.SetTargetConfig(CapsuleControllerConfig, 0.25f);
    }

    public override void StateFixedUpdate()
    {
        // Must be called to conditionally run common code
        base.StateFixedUpdate();

        // Returns to grind when there is no room below, or when crouch is released with room above
        // and no transition animation pending.
        if (!HasRoom() || (!IsMoveActivated() && CanTransitionToOtherMotionState && states.State2DZipwireGrind.HasRoom()))
        {
            stateLogic.SetState(states.State2DZipwireGrind);
        }
    }

    public override void StateExit(CharState intoState)
    {
        // Restores the capsule before base teardown runs the common exit checks.
        MyCapsuleController.SetTargetConfigDefault();

        base.StateExit(intoState);
    }

    public override int GetHitReactAnimatorSubStateIndex()
    {
        // Index in animator corresponding to hang-specific state for hit react
        return 3;
    }

    public override PlayerState GetKnockbackState()
    {
        return states.State2DZipwireHangKnockback;
    }

    public bool IsMoveActivated()
    {
        // Holding crouch keeps the player hanging, and releasing it lets the player grind again.
        return inputStore.Crouch.isHeld;
    }

    public bool HasRoom()
    {
        return HasRoomInDirection(Vector3.down);
    }

    public bool CanTransitionToState()
    {
        return IsMoveActivated() && HasRoom();
    }

    protected override PlayerState GetJumpState()
    {
        // A jump from hang lets go of the wire into a fall rather than a jump.
        return states.State2DFall;
    }
}
