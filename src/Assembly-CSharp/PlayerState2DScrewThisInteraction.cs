/*
 * Holds the player still in 2D for the screw-this checkpoint interaction while the button stays
 * held, running the common 2D and screw-this entry checks and undoing them in reverse order on
 * exit.
 */
using System;

[Serializable]
public class PlayerState2DScrewThisInteraction : PlayerState
{
    public override void StateEnter(CharState fromState)
    {
        base.StateEnter(fromState);

        this.statesCommon.Common2DMain.StateEnterCheck(fromState, this);
        this.statesCommon.Common2DScrewThis.StateEnterCheck(fromState, this);

        PlayerAnimationHash.ParameterState2DScrewThisTrigger.SetTrigger(this.MyPlayerXFModels.GetAnimatorCurrent());

        this.motion.SetMotionMode(PlayerMotion.MotionModes.ModeNoMotion);
        this.rotate.SetMode(PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw);
    }

    public override void StateUpdate()
    {
        base.StateUpdate();

        if (!this.inputStore.ScrewThis.isHeld)
        {
            // Releasing the button returns the player to fall, idle or motion depending on the
            // situation.
            this.stateLogic.SetState(this.GetPlayerState2DFallIdleOrMotion());
        }
    }

    public override void StateExit(CharState intoState)
    {
        this.motion.SetMotionMode(PlayerMotion.MotionModes.ModeDefault);
        this.rotate.SetMode(PlayerRotate.Modes.Mode2DDefault);

        this.statesCommon.Common2DScrewThis.StateExitCheck(intoState, this);
        this.statesCommon.Common2DMain.StateExitCheck(intoState, this);

        base.StateExit(intoState);
    }
}
