/*
 * Collects the level lights that the tracker reports for the given tag list into the blackboard
 * list SaveAs, and ends at once.
 */
using ParadoxNotion.Design;
using System.Collections.Generic;


[Category("Scriptos"), Name("Get All Lights With Tag")]
public class GetAllLightsWithTag : NodeCanvas.Framework.ActionTask
{

    [RequiredField, BlackboardOnly]
    public NodeCanvas.Framework.BBParameter<List<LevelLight>> SaveAs;
    [RequiredField]
    public NodeCanvas.Framework.BBParameter<List<LevelLightTag>> Tags;

    protected override string info
    {
        get
        {
            return string.Format("Find lights with tags {0} - save in {1}", Tags, SaveAs);
        }
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        // Cleared first so that lights from an earlier run aren't left mixed in with this run's
        // results.
        SaveAs.value.Clear();
        DestroyableMonoBehaviourSingleton<LevelLightTracker>.instance.GetLightsWithTag(SaveAs.value, Tags.value);
        EndAction();
    }
}
