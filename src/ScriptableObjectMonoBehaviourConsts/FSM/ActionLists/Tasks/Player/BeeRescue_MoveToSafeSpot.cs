/*
 * Moves the player along a spline to a given point during a bee rescue and ends once the path
 * follower reports it has arrived. On start it sets the 2D bee-rescue state, listens on the
 * player's event dispatcher for the movement-finished event and starts the move. The event handler
 * only raises a flag, and the next update ends the action. Stopping always sets the 2D fall state
 * and drops the subscription.
 */
using UnityEngine;

using NodeCanvas.Framework;

public class BeeRescue_MoveToSafeSpot : PlayerActionTask 
{
	public BBParameter<SplinePathFollowerMoveToPosition> MoveToPosition;
	public BBParameter<Transform> Point;
	public BBParameter<float> TimeOut;

	EventDispatcher<PathFollowerMovementFinishEvent>.EventCallback mOnMovedToPositionFinish;
	bool mInPosition = false;

	protected override string OnInit() 
	{
		// Built once so that Subscribe and Unsubscribe receive the same delegate instance.
		mOnMovedToPositionFinish = new EventDispatcher<PathFollowerMovementFinishEvent>.EventCallback(OnMovedToPositionFinish);

		return base.OnInit();
	}

	protected override void OnExecute()
	{
		base.OnExecute();

		mPlayerLogic.StateLogic.SetState(mPlayerLogic.States.State2DBeeRescue);
		mPlayerLogic.MyObjectEventDispatcher.Subscribe<PathFollowerMovementFinishEvent>(mOnMovedToPositionFinish);

		MoveToPosition.value.PathFollowerAgent = mPlayerLogic.MyPathFollowerAgent;
		MoveToPosition.value.MoveToPosition(Point.value.position);
		mInPosition = false;
	}

	protected override void OnUpdate()
	{
		base.OnUpdate ();

		if(mInPosition)
		{
			EndAction();
		}
	}

	protected override void OnStop()
	{
		base.OnStop ();

		mPlayerLogic.StateLogic.SetState(mPlayerLogic.States.State2DFall);
		mPlayerLogic.MyObjectEventDispatcher.Unsubscribe<PathFollowerMovementFinishEvent>(mOnMovedToPositionFinish);
	}

	void OnMovedToPositionFinish(PathFollowerMovementFinishEvent finishEvent)
	{
		mInPosition = true;
	}
}
