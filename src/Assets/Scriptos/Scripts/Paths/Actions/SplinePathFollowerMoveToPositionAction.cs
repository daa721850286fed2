/*
 * Asks the agent to move its path follower to a world position, either absolute or offset from the
 * follower's current position. When the request succeeds, it hooks the follower's finish and stop
 * events so it can end when movement ends. OnStop removes both hooks.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>
/// Moves the assigned PathFollowerAgent towards a specified position using a PathFollower and a SplinePath
/// </summary>
[Category("Movement")]
[Description("Moves a PathFollowerAgent to a target position using a spline path")]
public class SplinePathFollowerMoveToPositionAction : ActionTask<SplinePathFollowerMoveToPosition>
{
	[RequiredField]
	public BBParameter<Vector3> TargetPosition;
	
	public bool Relative;
	public bool WaitActionToFinish = true;

	protected override string info
	{
		get { return base.info + " : " + agentInfo + " to " + TargetPosition; }
	}

	protected override void OnExecute()
	{
		// With Relative set, a TargetPosition of (0,0,5) means five units along world Z from the
		// follower's current position.
		bool success = agent.MoveToPosition(!Relative ? TargetPosition.value : agent.PathFollowerAgent.transform.position + TargetPosition.value);

        if (success)
        {
            agent.PathFollowerAgent.PathFollower.OnMovementFinish += OnPathCompleteEvent;
            agent.PathFollowerAgent.PathFollower.OnMovementStopped += OnPathCompleteEvent;
        }

		// A rejected move, or a task that does not wait, ends right away.
		if (!success || !WaitActionToFinish)
		{
			EndAction();
		}
	}

	private void OnPathCompleteEvent()
	{
		if (WaitActionToFinish)
		{
			EndAction();
		}
	}

	protected override void OnStop()
	{
		agent.PathFollowerAgent.PathFollower.OnMovementFinish -= OnPathCompleteEvent;
        agent.PathFollowerAgent.PathFollower.OnMovementStopped -= OnPathCompleteEvent;
	}
}
