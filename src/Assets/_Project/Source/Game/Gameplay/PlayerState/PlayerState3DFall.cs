/*
 * 3D fall state that combines the jump-on and fall helpers. IsFallRequired lets other states
 * decide when to enter it, based on the height above ground.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState3DFall : PlayerState
{
    [Header("Enter Fall Conditions")]
    [Tooltip("The fall can only be entered when the height from ground is beyond this")]
    public float EnterFallWhenExceeedingGroundHeight = 0.3f;

    private PlayerStateFallCommon.UpdateFlags.Flags mFallUpdateFlags;

    public override void StateStart()
    {
        // Flags are computed once, as the 3D defaults with no extra flags.
        mFallUpdateFlags = PlayerStateFallCommon.UpdateFlags.GetFlags(PlayerStateFallCommon.UpdateFlags.UpdateFlagsDefault3D, PlayerStateFallCommon.UpdateFlags.Flags.NONE);
    }

    public override void StateEnter(CharState fromState)
    {
        states.Common.Common3DJumpOn.StateEnterCheck(fromState, this);
        states.Common.CommonFall.StateEnterCheck(this);

        StateEnterStartDefaultAnimation(fromState, this);
    }

    public override void StateUpdate()
    {
        states.Common.Common3DJumpOn.StateUpdate(this);
        statesCommon.CommonFall.StateUpdate3D(mFallUpdateFlags);
    }

    public override void StateExit(CharState intoState)
    {
        // Exit order is the reverse of entry: fall first, then jump-on.
        states.Common.CommonFall.StateExitCheck();
        states.Common.Common3DJumpOn.StateExitCheck(intoState, this);
    }
	
    public bool IsFallRequired()
    {
        // For example, at a height of 0.2 with the default 0.3 no fall is needed, and a grounded
        // player never needs one.
        return (!ground.IsGrounded && ground.HeightAboveGround > EnterFallWhenExceeedingGroundHeight);
    }
}
