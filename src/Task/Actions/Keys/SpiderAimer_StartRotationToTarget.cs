/*
 * Starts the agent SpiderAimerController's rotation toward its target and ends in the same frame.
 */
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.Framework;



public class SpiderAimer_StartRotationToTarget : ActionTask<SpiderAimerController>
{

    protected override void OnExecute()
    {
        base.OnExecute();
        agent.StartRotationToTarget();
        EndAction();
    }
}
