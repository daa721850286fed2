/*
 * Calls EnterLevelEntrance on the LevelEntrance held on the blackboard, then ends the action in
 * the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

public class EnterLevelEntrance : ActionTask
{
    [BlackboardOnly]
    public BBParameter<LevelEntrance> LevelEntrance;

    protected override void OnExecute()
    {
        base.OnExecute();

        LevelEntrance.value.EnterLevelEntrance();

        EndAction();
    }
}
