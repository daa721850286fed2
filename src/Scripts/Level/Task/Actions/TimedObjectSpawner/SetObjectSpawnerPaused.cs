/*
 * Pauses or resumes the agent TimedObjectSpawner and ends at once.
 */
using ParadoxNotion.Design;
using UnityEngine;

[Category("Scriptos"), Name("Set Object Spawner Paused")]
public class SetObjectSpawnerPaused : NodeCanvas.Framework.ActionTask<TimedObjectSpawner>
{

    public NodeCanvas.Framework.BBParameter<bool> Paused;
    public NodeCanvas.Framework.BBParameter<bool> ResetTimer;


    protected override string info
    {
        get
        {
            return string.Format("Set {0} Paused to {1}", agentInfo, Paused);
        }
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        agent.IsPaused = Paused.value;
        // The timer reset doesn't depend on Paused, so it also applies when pausing, and it runs
        // after the pause flag is set.
        if(ResetTimer.value)
        {
            agent.ResetTimer();
        }
        EndAction();
    }
}
