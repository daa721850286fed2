/*
 * Idle variant of push-pull. Entry, exit and per-step work go to the shared push-pull logic. It
 * switches to the motion variant when state velocity passes a high threshold. The motion variant
 * uses this class's lower threshold to come back, so the gap between the two keeps the states from
 * flipping each frame.
 */
using UnityEngine;

[System.Serializable]
public class PlayerState3DPushPullIdle : PlayerState
{
    [Tooltip("Current velocity must be more than this to move out of Idle")]
    public float SwitchFromIdleCurrentVelocityThreshold = 35.0f;
    [Tooltip("Current velocity must be less than this to move into Idle")]
    public float SwitchIntoIdleCurrentVelocityThreshold = 0.6f;

    public override void StateEnter(CharState fromState)
    {

        // Coming from the motion variant, the shared entry does nothing, so the grab carries over.
        statesCommon.Common3DPushPull.StateEnterCheck(fromState, this);
        StateEnterStartDefaultAnimation(fromState, this);
    }

    public override void StateUpdate()
    {
        if (IsMoveSpeedIndicatingMotion())
        {
            stateLogic.SetState(states.State3DPushPullMotion);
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

    #region public methods
    /// <summary>
    /// The motion variant calls this to decide when to return to idle.
    /// </summary>
    public bool IsMoveSpeedIndicatingIdle() { return (!IsState3DVelocityOverSqrThreshold(SwitchIntoIdleCurrentVelocityThreshold)); }
    public bool IsMoveSpeedIndicatingMotion() { return (IsState3DVelocityOverSqrThreshold(SwitchFromIdleCurrentVelocityThreshold)); }
    #endregion
}
