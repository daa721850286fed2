/*
 * Samples the MovementPath at the given progress, saves the returned position to the saveAs
 * blackboard variable and ends in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

public class GetPathPoint : ActionTask
{

    public BBParameter<MovementPath> path;
    public BBParameter<float> progress;
    public BBParameter<Vector3> saveAs;

    protected override void OnExecute()
    {
        saveAs.value = path.value.GetPoint(progress.value);
        EndAction();
    }
}
