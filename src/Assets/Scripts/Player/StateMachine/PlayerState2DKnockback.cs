/*
 * Holds the player in a 2D knockback for KnockbackTime seconds. During that time XZ input is
 * disabled and rotation does not set a target yaw. Afterwards it picks the next state from the
 * surroundings. Entry interrupts the tongue and registers the input-disable request that StateExit
 * unregisters, so the request stays paired whichever state follows.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState2DKnockback : PlayerState
{
#region Public Fields

    /// <summary>
    /// Seconds before StateUpdate starts looking for a way out of knockback.
    /// </summary>
    public float KnockbackTime = .5f;

#endregion

#region Private Fields

    private float mCurrentTime;

#endregion

#region PlayerState implementation

    public override void StateEnter(CharState fromState)
    {
        StateEnterStartDefaultAnimation(fromState, this, null);
        states.Common.Common2DMain.StateEnterCheck(fromState, this);

        logic.MyPlayerTongue.InterruptTongue();

        logic.RegisterDisableXZInputRequest();
        rotate.SetMode(PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw);

        mCurrentTime = KnockbackTime;
    }

    /// <summary>
    /// Until the timer runs out, no exit is checked. After that, the checks run in priority order:
    /// swimming, wall stuck, netting, swinging rope, slip slope, grounded idle or motion, diving
    /// into water, and finally falling. The TryEnter calls switch state themselves and report
    /// whether they did.
    /// </summary>
    public override void StateUpdate()
    {
        if (mCurrentTime > 0)
        {
            mCurrentTime -= Time.deltaTime;
            return;
        }

        if (statesCommon.Common2DSwimUnderwater.IsUnderwaterDepthIndicatingSwimEnter())
        {
            stateLogic.SetState(GetPlayerState2DSwimUnderwaterIdle());
        }
        else if (states.State2DWallStuck.IsStuck())
        {
            stateLogic.SetState(states.State2DWallStuck);
        }
        else if (statesCommon.Common2DNetting.IsMoveActivated(true))
        {
            stateLogic.SetState(states.State2DNettingMotion);
        }
        else if (states.State2DSwingingRopeMotion.TryEnterSwingingRope())
        {
            return;
        }
        else if (states.State2DSlipSlope.IsMoveActivated(false))
        {
            stateLogic.SetState(states.State2DSlipSlope);
        }
        else if (ground.IsGrounded)
        {
            stateLogic.SetState(GetPlayerState2DIdleOrMotion());
        }
        else if (states.State2DDiveIntoWater.TryEnterState())
        {
            return;
        }
        else
        {
            stateLogic.SetState(states.State2DFall);
        }
    }

    public override void StateFixedUpdate()
    {
        base.StateFixedUpdate();
        if (statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions()) return;
    }

    /// <summary>
    /// Undoes the input-disable request and the rotation mode set in StateEnter.
    /// </summary>
    public override void StateExit(CharState intoState)
    {
        logic.UnregisterDisableXZInputRequest();
        rotate.SetMode(PlayerRotate.Modes.Mode2DDefault);

        states.Common.Common2DMain.StateExitCheck(intoState, this);
    }

#endregion
}
