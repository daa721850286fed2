/*
 * Stores the index that the PointsPath returns for the given progress in saveIndexAs, and ends in
 * the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

public class GetPointsPathIndex : ActionTask
{

    public BBParameter<PointsPath> path;
    public BBParameter<float> progress;
    public BBParameter<int> saveIndexAs;

    protected override void OnExecute()
    {
        saveIndexAs.value = path.value.GetIndex(progress.value);
        EndAction();
    }
}
