/*
 * Motion variant of push-pull. All work goes to the shared push-pull logic, and it returns to the
 * idle variant when that state's lower velocity threshold reports idle.
 */
using UnityEngine;

[System.Serializable]
public class PlayerState3DPushPullMotion : PlayerState
{
    public override void StateEnter(CharState fromState)
    {
        statesCommon.Common3DPushPull.StateEnterCheck(fromState, this);
        StateEnterStartDefaultAnimation(fromState, this);
    }

    public override void StateUpdate()
    {
        // Reads the threshold from the idle state, so both states share one pair of thresholds.
        if (states.State3DPushPullIdle.IsMoveSpeedIndicatingIdle())
        {
            stateLogic.SetState(states.State3DPushPullIdle);
        }

        statesCommon.Common3DPushPull.StateUpdate();
    }

    public override void StateFixedUpdate()
    {
        statesCommon.Common3DPushPull.StateFixedUpdate();
    }

    public override void StateExit(CharState intoState)
    {
        statesCommon.Common3DPushPull.StateExitCheck(intoState, this);
    }
}
