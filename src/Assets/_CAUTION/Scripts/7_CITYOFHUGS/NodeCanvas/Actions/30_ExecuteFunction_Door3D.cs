/*
 * Reads the entry point from the agent's Door3D and stores it in a blackboard-only Vector3, so
 * later nodes can read it.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;

[Category("AntiScriptos")]
public class ExecuteFunction_Door3D_GetEntryPoint : ActionTask<Door3D>
{
    [BlackboardOnly]
    public BBParameter<Vector3> returnValue = new BBParameter<Vector3>();

    protected override void OnExecute()
    {
        base.OnExecute();
        
        returnValue.value = agent.GetEntryPoint();


        EndAction();
    }
}
