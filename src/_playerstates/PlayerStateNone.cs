/// <summary>
/// Empty player state that only runs the shared 2D main checks. On entry it tests the 2D flag of
/// the state being left, while on exit it tests this state's own flags.
/// </summary>
[System.Serializable]
public class PlayerStateNone : PlayerState
{
    public override void StateEnter(CharState fromState)
    {
        PlayerState playerStateFromState = (PlayerState) fromState;
        if (playerStateFromState.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.Is2DState))
        {
            statesCommon.Common2DMain.StateEnterCheck(fromState, this);
        }
    }

    public override void StateUpdate()
    {
        
    }

    public override void StateExit(CharState intoState)
    {
        if (StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.Is2DState))
        {
            statesCommon.Common2DMain.StateExitCheck(intoState, this);
        }
    }
}
