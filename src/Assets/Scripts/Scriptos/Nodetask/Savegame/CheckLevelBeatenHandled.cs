/*
 * Compares the save's beaten-handled count for a level against Value, with the world taken from
 * the LevelEntrance on the given GameObject.
 */
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;

public class CheckLevelBeatenHandled : ConditionTask
{

    public BBParameter<GameObject> LevelEntrance;
    public BBParameter<LevelState> LevelState;
    public BBParameter<CompareMethod> Operator;
    public BBParameter<int> Value;

    private LevelEntrance mLevelEntrance;

    protected override string info
    {
        get { return "Beat" + LevelState.value + "Handled" + OperationTools.GetCompareString(Operator.value) + Value; }
    }

    protected override string OnInit()
    {
        // When the component is absent, the returned message reports a failed initialisation, so
        // OnCheck never runs without mLevelEntrance.
        mLevelEntrance = this.LevelEntrance.value.GetComponent<LevelEntrance>();
        if (mLevelEntrance != null)
            return null;
        else
            return "No LevelEntrance component found on " + this.LevelEntrance.value.name;
    }

    protected override bool OnCheck()
    {
		var worldID = mLevelEntrance.WorldID;
        int attempts = MonoBehaviourSingleton<SavegameManager>.instance.GetLevelBeatenHandledCount(worldID, LevelState.value);
        // For example, EqualTo with Value 0 passes only while no beaten-handled count is recorded.
        return OperationTools.Compare(attempts, Value.value, Operator.value);
    }
}
