/*
 * Walks the player to a target transform or fixed position by feeding faked directional input on
 * every physics step, then snaps it onto the target. OnExecute dispatches a start event, records
 * the initial XZ direction to the target, and registers OnFixedUpdate with MonoManager. It also
 * forces default surface settings, sets the idle state and enables faked input. OnStop undoes
 * these settings, can restore the player's control state, unregisters the fixed update and
 * dispatches an end event.
 */
using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using ParadoxNotion.Services;

/// <summary>
/// Ask the player to go to a specified position of gameobject using constant inputs.
/// </summary>
[Category("Scriptos/Player")]
[Name("Ask Player To Go To Target")]
public class AskPlayerGoToTarget : PlayerActionTask
{
	/// <summary>
	/// Empty event types dispatched through the player's object event dispatcher when the move
	/// starts and when it ends.
	/// </summary>
	public class AskPlayerGoToTargetStartEvent : EventParams
	{
	}
	public class AskPlayerGoToTargetEndEvent : EventParams
	{
	}

    public bool RestorePlayerState = true;
	public BBParameter<Transform> Target;
    public bool UsePositionInstead;
    public BBParameter<Vector3> Position;
	protected override string info { get { return UsePositionInstead ? "Ask Player Go To "+Position : "Ask Player Go To "+Target; } }

    private Rigidbody mPlayerRigidbody;
	/// <summary>
	/// Each event instance is created once and reused for every dispatch.
	/// </summary>
	private AskPlayerGoToTargetStartEvent mAskPlayerGoToTargetStartEvent = new AskPlayerGoToTargetStartEvent();
	private AskPlayerGoToTargetEndEvent mAskPlayerGoToTargetEndEvent = new AskPlayerGoToTargetEndEvent();

    private const float mTargetReachedSquareDistance = 0.05f; // 0.05 square distance equates to reaching 0.223 units away
    /// <summary>
    /// XZ vector to the target, captured at start. HasReachedTarget uses it to detect overshoot.
    /// </summary>
    private Vector2 mInitDirToTarget;

	protected override string OnInit()
	{
		base.OnInit();
        mPlayerRigidbody = mPlayerLogic.MyRigidbody;
		return null;
	}
	
	protected override void OnExecute()
    {
		mPlayerLogic.MyObjectEventDispatcher.Dispatch(mAskPlayerGoToTargetStartEvent);

        mInitDirToTarget = GetVectorToTarget();
        MonoManager.AddFixedUpdateMethod(OnFixedUpdate);
		mPlayerLogic.Ground.AlwaysUseDefaultSurfaceSettings = true;
        mPlayerLogic.MyPlayerAsk.SetAppropriateIdleState();
		mPlayerLogic.MyPlayerAsk.SetFakedInput(true, Vector3.zero);
		base.OnExecute ();
	}

    protected void OnFixedUpdate()
    {
        if (!HasReachedTarget())
        {
            MoveToTarget();
        }
        else
        {
			// On arrival the player is placed exactly on the target point, at its own height,
			// before the faked input is released.
			mPlayerLogic.MyPlayerAsk.ForcePosition(GetTargetPos(), true);
			mPlayerLogic.MyPlayerAsk.SetFakedInput(false, Vector3.zero);
            EndAction();
        }
    }

    private void MoveToTarget()
    {
        Vector3 targetPos = GetTargetPos();
        Vector3 targetDir = (targetPos - mPlayerRigidbody.position);
        targetDir.Normalize();
        mPlayerLogic.MyPlayerAsk.SetFakedInput(true, targetDir);
    }

    private bool HasReachedTarget()
    {
        Vector2 vecToTarget = GetVectorToTarget();
        // The player also counts as arrived once it has passed the target. For example, an initial
        // direction of (1,0) and a current vector of (-0.1,0) give a negative dot product.
        return Vector2.SqrMagnitude(vecToTarget) < mTargetReachedSquareDistance || Vector3.Dot(vecToTarget, mInitDirToTarget) < 0;
    }

    private Vector2 GetVectorToTarget()
    {
        Vector3 playerPos = mPlayerRigidbody.position;
        Vector2 playerPos2D = new Vector2(playerPos.x, mPlayerRigidbody.position.z);
        Vector3 targetPos = GetTargetPos();
        Vector2 targetPos2D = new Vector2(targetPos.x, targetPos.z);
        return targetPos2D - playerPos2D;
    }

    private Vector3 GetTargetPos()
    {
        Vector3 targetPos = Vector3.zero;

        if (UsePositionInstead)
        {
            // The target's height is replaced with the player's own height, so the input direction
            // computed in MoveToTarget stays horizontal.
            targetPos = new Vector3(Position.value.x, mPlayerRigidbody.position.y, Position.value.z);
        }
        else
        {
            targetPos = new Vector3(Target.value.position.x, mPlayerRigidbody.position.y, Target.value.position.z);
        }

        // For each axis that IsPositionAxisConstrained reports, the target keeps the player's
        // current coordinate, so no movement is requested along that axis.
        for (int axis = 0; axis < 3; ++axis)
        {
            if (mPlayerRigidbody.IsPositionAxisConstrained(axis))
            {
                targetPos[axis] = mPlayerRigidbody.position[axis];
            }
        }

        return targetPos;
    }

    protected override void OnStop()
    {
		// Unity's bool check skips the player cleanup when the player is null or destroyed.
		if(mPlayerLogic)
		{
			mPlayerLogic.Ground.AlwaysUseDefaultSurfaceSettings = false;
	        mPlayerLogic.MyPlayerAsk.SetFakedInput(false, Vector3.zero);

	        if (RestorePlayerState)
	        {
	            if (WorldInfo.exists)
	            {
	                mPlayerLogic.SetupPlayerControlAndState(WorldInfo.instance.IsScene2D);
	            }
	            else
	            {
	                mPlayerLogic.MyPlayerAsk.SetAppropriateIdleState();
	            }
	        }
		}

        // This runs even without a player, so the fixed update callback does not stay registered
        // after the task stops.
        MonoManager.RemoveFixedUpdateMethod(OnFixedUpdate);
        if (mPlayerLogic)
        {
            mPlayerLogic.MyObjectEventDispatcher.Dispatch(mAskPlayerGoToTargetEndEvent);
        }
    }
}
