/*
 * Ends once the agent's PathFollower progress compares true against TargetProgress using
 * CheckType, or when the follower's movement finishes. Progress is only tested after the path is
 * known to have started.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Movement")]
[Description("Wait for a PathFollower to reach a specific progression point before completing")]
public class WaitForPathFollowerProgress : ActionTask<PathFollowerAgent>
{
	[RequiredField]
	public BBParameter<float> TargetProgress;

    private bool mPathStarted = false;
	public CompareMethod CheckType = CompareMethod.GreaterOrEqualTo;
	
	protected override void OnExecute()
    {
		agent.PathFollower.OnMovementFinish += OnMovementFinish;
		agent.PathFollower.OnMovementStart += OnMovementStart;
        // This catches a path that is already running when the task begins. Otherwise
        // OnMovementStart sets the flag later.
        mPathStarted = agent.enabled && agent.PathFollower.IsRunning;
    }

	protected override void OnUpdate()
	{
		// With GreaterOrEqualTo and TargetProgress 0.5, the action ends on the first update where
		// progress is at least 0.5.
		if (mPathStarted && OperationTools.Compare(agent.PathFollower.CurrentProgress, TargetProgress.value, CheckType, 0))
		{
			EndAction();
		}
	}

    private void OnMovementFinish()
    {
        EndAction();
    }

    private void OnMovementStart()
    {
        mPathStarted = true;
    }

    protected override void OnStop()
    {
        agent.PathFollower.OnMovementFinish -= OnMovementFinish;
        agent.PathFollower.OnMovementStart -= OnMovementStart;
    }
}
