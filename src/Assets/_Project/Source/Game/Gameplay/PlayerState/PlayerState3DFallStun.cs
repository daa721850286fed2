/*
 * Stun state that keeps the player still with input, rotation writes and joints off, returning to
 * 3D idle or motion once the stun effect ends.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState3DFallStun : PlayerState
{
    public override void StateEnter(CharState fromState)
    {
        StateEnterStartDefaultAnimation(fromState, this);

        logic.RegisterDisableXZInputRequest();
        rotate.SetRotationWriteEnabled(GetRotationWriteEnabled());
        joints.SetJointUpdateEnabled(false);
    }

    public override bool GetRotationWriteEnabled()
    {
        return false;
    }

    public override void StateUpdate()
    {
        // Checked every frame, so the state ends on the first update without an active stun.
        if (!logic.MyStatusEffects.IsStatusEffectActive(StatusEffectType.Stun))
        {
            stateLogic.SetState(GetPlayerState3DIdleOrMotion());
        }
    }

    public override void StateExit(CharState intoState)
    {
        logic.UnregisterDisableXZInputRequest();
        rotate.SetRotationWriteEnabled(true);
        joints.SetJointUpdateEnabled(true);
    }
}
