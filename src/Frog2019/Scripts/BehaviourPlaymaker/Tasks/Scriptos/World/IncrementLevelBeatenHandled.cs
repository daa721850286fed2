/*
 * Adds one to the saved beaten-handled count for the level entrance's world and the chosen level
 * state, then starts a save of the slot. The LevelEntrance component is looked up once in OnInit
 * and cached for every later execution.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

public class IncrementLevelBeatenHandled : ActionTask
{
    public BBParameter<GameObject> LevelEntrance;
    public BBParameter<LevelState> LevelState;
    private LevelEntrance mLevelEntrance;

    protected override string info
    {
        get
        {
            return "Increment Beat " + LevelState.value + " Handled";
        }
    }

    protected override string OnInit()
    {
        mLevelEntrance = LevelEntrance.value.GetComponent<LevelEntrance>();

        if (mLevelEntrance!=null)
        {
            return null;
        }
        return "No LevelEntrance component found on " + LevelEntrance.value.name;
    }

    protected override void OnExecute()
    {
        base.OnExecute();

        var SavegameManager = MonoBehaviourSingleton<SavegameManager>.instance;
        SavegameManager.IncrementLevelBeatenHandledCount(mLevelEntrance.WorldID, LevelState.value);
        // SaveSlot runs as a coroutine on the SavegameManager, so the save can still be in
        // progress after EndAction returns.
        SavegameManager.StartCoroutine(SavegameManager.SaveSlot());

        EndAction();
    }
}
