/*
 * Keeps running until the agent's PathFollower raises its movement-finish event. The handler is
 * added on execute and removed in OnStop, so a later finish cannot call back into a stopped task.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Movement")]
[Description("Wait for a PathFollower to reach the end of its path before completing")]
public class WaitForPathFollowerMovementFinish : ActionTask<PathFollowerAgent>
{
    protected override void OnExecute()
    {
        agent.PathFollower.OnMovementFinish += OnMovementFinish;
    }

    protected override void OnStop()
    {
        agent.PathFollower.OnMovementFinish -= OnMovementFinish;
    }

    private void OnMovementFinish()
    {
        EndAction();
    }
}
