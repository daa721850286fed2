/*
 * A 2D underwater death state that layers three common helpers. Entry goes through main, then
 * swim, then dead, and exit runs them in reverse, so each setup is undone in the opposite order.
 * Rotation writes are disabled. IsSuitableDeadState accepts water at Paddling depth or deeper.
 */
using UnityEngine;

[System.Serializable]
public class PlayerState2DSwimUnderwaterDie : PlayerState {
    public override void StateEnter(CharState fromState) {
        statesCommon.Common2DMain.StateEnterCheck(fromState, this);
        states.Common.Common2DSwimUnderwater.StateEnterCheck(fromState, this);
        statesCommon.Common2DDead.StateEnterCheck(fromState, this);

        StateEnterStartDefaultAnimation(fromState, this);
    }

    public override bool GetRotationWriteEnabled() {
        return false;
    }

    public override void StateUpdate() {
        // Swim effects keep updating alongside the dead logic.
        states.Common.Common2DSwimUnderwater.StateUpdate();
        states.Common.Common2DDead.StateUpdate(this);
    }

    public override void StateExit(CharState intoState) {
        statesCommon.Common2DDead.StateExitCheck(intoState, this);
        states.Common.Common2DSwimUnderwater.StateExitCheck(intoState, this);
        statesCommon.Common2DMain.StateExitCheck(intoState, this);
    }

    public bool IsSuitableDeadState() {
        return MyWaterStateMonitor.IsMeasureSameOrDeeperThan(WaterDepth.DepthZone.Paddling);
    }
}
