/*
 * Grounded 3D basic attack, configured for the shared basic attack base through overrides. It is
 * entered only with a neutral move stick and a recent attack press. The base receives the 3D jump,
 * attack and roll attack states and 3D rotation modes, and while the attack runs a non-zero stick
 * means a roll attack is needed. Falling out resolves to the 3D idle or motion state, and enough
 * water depth switches to surface swimming.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState3DBasicAttack : PlayerStateBasicAttackCommon
{
    protected override string AnimationEventQualifierBasicAttackEnd
    {
        // Event qualifiers are fixed strings; changing one stops it matching any event that still
        // carries the old name.
        get { return "2DBasicAttackEnd"; }
    }

    protected override string AnimationEventQualifierBasicAttackEarlyExit
    {
        get { return "2DBasicAttackEarlyExit"; }
    }

    protected override string AnimationEventQualifierBasicAttackStartAttack
    {
        get { return "2DBasicAttackStartAttack"; }
    }

    protected override string AnimationEventQualifierBasicAttackStopAttack
    {
        get { return "2DBasicAttackStopAttack"; }
    }

    protected override PlayerRotate.Modes StateRotateMode
    {
        get { return PlayerRotate.Modes.ModeYawRotateTowardsTarget; }
    }

    protected override PlayerRotate.Modes StateExitRotateMode
    {
        get { return PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick; }
    }

    protected override PlayerState StateJump
    {
        get { return states.State3DJump; }
    }

    protected override PlayerState StateBasicAttack
    {
        get { return states.State3DBasicAttack; }
    }

    protected override PlayerStateRollAttack StateRollAttack
    {
        get { return states.State3DRollAttack; }
    }

    protected override PlayerState GetPlayerStateFallIdleOrMotion()
    {
        return GetPlayerState3DIdleOrMotion();
    }

    protected override bool TryEnterSwimState()
    {
        // Returns true only after switching to surface swim idle, so the caller can stop its own
        // processing.
        if (statesCommon.Common3DSwimSurface.IsUnderwaterDepthIndicatingSwimEnter())
        {
            stateLogic.SetState(GetPlayerState3DSwimSurfaceIdle());

            return true;
        }

        return false;
    }

    protected override bool IsTryingToMove()
    {
        return inputStore.MoveStick.InputVectorXZCameraAdjusted.IsNotZero();
    }

    public override bool AreStateEnterConditionsValid()
    {
        var moveStickInput = inputStore.MoveStick.InputVectorXZCameraAdjusted;

        // A moving stick fails this check, so only a standing press with the attack input pressed
        // within the 0.2 window starts this state.
        return moveStickInput.IsZero() && IsInputPressedDownRecently(inputStore.BasicAttack, 0.2f);
    }

    protected override bool IsRollAttackRequired()
    {
        return inputStore.MoveStick.InputVectorXZCameraAdjusted.IsNotZero();
    }
}
