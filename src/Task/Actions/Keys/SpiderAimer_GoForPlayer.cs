/*
 * Tells the agent SpiderAimerController to go for the player and ends in the same frame.
 */
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.Framework;



public class SpiderAimer_GoForPlayer : ActionTask<SpiderAimerController>
{

    protected override void OnExecute()
    {
        base.OnExecute();
        agent.GoForPlayer();
        EndAction();
    }
}
