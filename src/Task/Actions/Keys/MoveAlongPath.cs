/*
 * Enables the PathFollowerAgent and runs it from initProgress, forward or backward according to
 * startDecreasing, ending when its PathFollower reports that the movement has finished. While
 * running, each update copies the follower's progress, and whether it is moving backward, into the
 * optional blackboard variables.
 */
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.Framework;



public class MoveAlongPath : ActionTask<PathFollowerAgent>
{
    public BBParameter<float> saveProgressAs;
    public BBParameter<bool> saveDecreasingAs;

    public BBParameter<float> endDelay = 0f;
    public BBParameter<float> initProgress = 0f;
    public BBParameter<bool> applyLookAt = false;
    public BBParameter<bool> startDecreasing = false;

    protected override string info
    {
        get
        {
            return "Move Along Path" + (saveProgressAs == null ? string.Empty : "(Save as " + saveProgressAs + ")");
        }
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        agent.enabled = true;
        agent.RunFromPoint(initProgress.value, startDecreasing.value ? PathFollower.DirectionType.Backward : PathFollower.DirectionType.Forward);
        // The handler is added on each run and removed in OnStop only while the agent exists and
        // is active in the hierarchy.
        agent.PathFollower.OnMovementFinish += OnMovementFinish;
    }

    private void OnMovementFinish()
    {
        EndAction();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        PathFollower pathFollower = agent.PathFollower;

        if (saveProgressAs != null)
        {
            saveProgressAs.value = pathFollower.CurrentProgress;
        }

        if(saveDecreasingAs != null)
        {
            saveDecreasingAs.value = pathFollower.Direction == PathFollower.DirectionType.Backward;
        }
    }

    protected override void OnStop()
    {
        base.OnStop();
        // A missing or inactive agent is left alone, so the follower is not stopped and the
        // handler is not removed.
        if (agent != null && agent.gameObject.activeInHierarchy)
        {
            agent.PathFollower.Stop();
            agent.PathFollower.OnMovementFinish -= OnMovementFinish;
        }
    }
}
