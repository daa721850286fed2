/*
 * Starts the agent's death sequence. It ends either at once or, when WaitForAnimEndEvent is set,
 * on the first update where the agent reports Finished.
 */
using NodeCanvas.Framework;
using UnityEngine;

public class InitEnemyDeathSequence : ActionTask<EnemyDeath>
{

    public bool WaitForAnimEndEvent = true;

    protected override void OnExecute()
    {
        agent.InitDeathSequence();

        if(!WaitForAnimEndEvent)
        {
            EndAction(true);
        }
    }


    protected override void OnUpdate()
    {
        if (agent.Finished)
        {
            EndAction(true);
        }
    }
}
