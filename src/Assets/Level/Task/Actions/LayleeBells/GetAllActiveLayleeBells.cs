/*
 * Fills the blackboard list with the LayleeBells that the tracker's FindAll matches as active in
 * the hierarchy, then ends at once.
 */
using ParadoxNotion.Design;
using System.Collections.Generic;


[Category("Scriptos"), Name("Get All Active Laylee Bells")]
public class GetAllActiveLayleeBells : NodeCanvas.Framework.ActionTask
{

    [RequiredField, BlackboardOnly]
    public NodeCanvas.Framework.BBParameter<List<LayleeBell>> SaveAs;
    
    /// <summary>
    /// Stored once as a static delegate so that each run reuses it instead of converting the method
    /// group again.
    /// </summary>
    private static readonly System.Predicate<LayleeBell> mActiveLayleeBellMatch = ActiveLayleeBellMatch;

    protected override string info
    {
        get
        {
            return string.Format("Find active LayleeBells - save in {0}", SaveAs);
        }
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        // Emptied first so that bells from an earlier run don't stay in the list.
        SaveAs.value.Clear();
        DestroyableMonoBehaviourSingleton<LayleeBellTracker>.instance.FindAll(SaveAs.value, mActiveLayleeBellMatch);
        EndAction();
    }

    private static bool ActiveLayleeBellMatch(LayleeBell layleeBell)
    {
        return layleeBell.gameObject.activeInHierarchy;
    }
}
