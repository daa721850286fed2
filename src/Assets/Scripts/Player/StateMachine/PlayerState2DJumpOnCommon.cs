/*
 * Supplies the 2D gravity set, the bounce-off state and the rotation modes to the shared jump-on
 * logic. After the shared per-frame update, it lets the current state throw or drop carried
 * objects (but not pick them up) and runs the shared throw update.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState2DJumpOnCommon : PlayerStateJumpOnCommon
{
    #region virtual methods overrides

    protected override PlayerGravitySet StateJumpGravitySet
    {
        get { return mState.gravitySets.Gravity2DJump; }
    }

    protected override PlayerStateJumpBounceOffCommon StateBounceOff
    {
        get
        {
            return mState.states.State2DJumpBounceOff;
        }
    }

    protected override PlayerRotate.Modes IsRotatableMode
    {
        get
        {
            return PlayerRotate.Modes.Mode2DDefault;
        }
    }

    protected override PlayerRotate.Modes IsNotRotatableMode
    {
        get
        {
            return PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw;
        }
    }
    #endregion

    public override void StateUpdate(CharState currentState)
    {
        base.StateUpdate(currentState);

        // The cast expects the current state to be a PlayerState. The carry flags here allow
        // throwing and dropping only.
        var state = currentState as PlayerState;
        state.statesCommon.CommonCarry.StateUpdate(state, CarryBehaviourFlag.CanThrow | CarryBehaviourFlag.CanDrop);
        state.statesCommon.CommonLayleeThrow.StateUpdate(state);
    }
}
