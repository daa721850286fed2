/*
 * Sets the state of a blackboard level entrance, then broadcasts a state-changed event that
 * carries that entrance, so listeners can react to the new state.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

public class SetLevelEntranceState : ActionTask
{
    [BlackboardOnly]
    public BBParameter<LevelEntrance> LevelEntrance;
    public BBParameter<LevelState> LevelState;

    /// <summary>
    /// Reused across runs; only its LevelEntrance field is refreshed before each dispatch.
    /// </summary>
    LevelEntranceStateChangedEvent mLevelEntranceStateChangedEvent = new LevelEntranceStateChangedEvent();

    protected override string info
    {
        get
        {
            return "Set Level Entrance State to " + LevelState.value.ToString();
        }
    }

    protected override void OnExecute()
    {
        base.OnExecute();

        // The state is written before the dispatch, so handlers that read the entrance's State
        // already see the new value.
        LevelEntrance.value.State = LevelState.value;
        mLevelEntranceStateChangedEvent.LevelEntrance = LevelEntrance.value;
        EventDispatcher<LevelEntranceStateChangedEvent>.Dispatch(mLevelEntranceStateChangedEvent);

        EndAction();
    }
}
