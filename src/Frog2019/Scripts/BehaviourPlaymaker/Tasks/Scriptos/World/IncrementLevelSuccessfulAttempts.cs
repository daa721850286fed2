/*
 * Records one more successful attempt in the save data for the chosen level state in the current
 * world, with the world ID from WorldInfo. Unlike the beaten-handled counter, this task starts no
 * save itself.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

public class IncrementLevelSuccessfulAttempts : ActionTask
{
    public BBParameter<LevelState> LevelState;

    protected override string info
    {
        get
        {
            return "Increment " + LevelState + " Successful Attempts";
        }
    }

    protected override void OnExecute()
    {
        base.OnExecute();

		MonoBehaviourSingleton<SavegameManager>.instance.IncrementLevelSuccessfulAttempts(DestroyableMonoBehaviourSingleton<WorldInfo>.instance.worldID, LevelState.value);
        EndAction();
    }
}
