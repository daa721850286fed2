/*
 * Collects the checkpoints that the tracker reports for the given tag list into the blackboard
 * list SaveAs, ending in the same frame.
 */
using ParadoxNotion.Design;
using System.Collections.Generic;


[Category("Scriptos"), Name("Get All Checkpoints With Tag")]
public class GetAllCheckpointsWithTag : NodeCanvas.Framework.ActionTask
{

    [RequiredField, BlackboardOnly]
    public NodeCanvas.Framework.BBParameter<List<LevelCheckpoint>> SaveAs;
    [RequiredField]
    public NodeCanvas.Framework.BBParameter<List<LevelCheckpointTag>> Tags;

    protected override string info
    {
        get
        {
            return string.Format("Find checkpoints with tags {0} - save in {1}", Tags, SaveAs);
        }
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        // Both lists must exist on the blackboard. The output is cleared first so that only this
        // run's checkpoints remain.
        SaveAs.value.Clear();
        DestroyableMonoBehaviourSingleton<LevelCheckpointTracker>.instance.GetCheckpointsWithTag(SaveAs.value, Tags.value);
        EndAction();
    }
}
