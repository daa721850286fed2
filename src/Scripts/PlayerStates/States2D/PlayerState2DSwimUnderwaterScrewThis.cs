/*
 * An underwater screw-this state that layers the main, swim and screw-this helpers, undoing them
 * in reverse order on exit. It keeps the swim effects updating and returns to underwater idle once
 * ScrewThis is no longer held.
 */
using UnityEngine;

[System.Serializable]
public class PlayerState2DSwimUnderwaterScrewThis : PlayerState {
    public override void StateEnter(CharState fromState) {
        statesCommon.Common2DMain.StateEnterCheck(fromState, this);
        states.Common.Common2DSwimUnderwater.StateEnterCheck(fromState, this);
        states.Common.Common2DScrewThis.StateEnterCheck(fromState, this);
    }

    public override bool GetRotationWriteEnabled() {
        return false;
    }

    public override void StateUpdate() {
        states.Common.Common2DSwimUnderwater.StateUpdate();

        // Releasing the input ends the state; the destination stays underwater, so swim teardown
        // is skipped.
        if (!inputStore.ScrewThis.isHeld) {
            stateLogic.SetState(GetPlayerState2DSwimUnderwaterIdle());
        }
    }

    public override void StateExit(CharState intoState) {
        states.Common.Common2DScrewThis.StateExitCheck(intoState, this);
        states.Common.Common2DSwimUnderwater.StateExitCheck(intoState, this);
        statesCommon.Common2DMain.StateExitCheck(intoState, this);
    }
}
