/*
 * Player state that moves the player along a path when jumping into a level.
 * SetJumpIntoLevelParams must be called before entry, because StateEnter initialises the path
 * follower agent from the stored params. Entry also disables XZ input, rotation writes, joint
 * updates, gravity and the capsule collider. The path follower's finish event switches to idle or
 * motion, and StateExit restores each setting and resets the follower.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState3DJumpIntoLevel : PlayerState
{
	private PathFollower.InitialiseParams mPathFollowerParams;

	public override void StateEnter(CharState fromState)
	{
		logic.RegisterDisableXZInputRequest();

		// GetRotationWriteEnabled returns false here, so rotation writes stay off while the path
		// follower look-at drives the transform.
		rotate.SetRotationWriteEnabled(GetRotationWriteEnabled());

		joints.SetJointUpdateEnabled(false);

		StateEnterStartDefaultAnimation(fromState, this);

		logic.ToggleCapsuleCollider(false);
      logic.Rotate.SetMode(PlayerRotate.Modes.ModeOverrideTransformRotationFixedUpdate);
      gravitySets.Push(gravitySets.NoGravity);

		logic.MyPathFollowerAgent.Initialise(mPathFollowerParams);
		logic.MyPathFollowerAgent.enabled = true;

		logic.MyPlayerPathFollowerAgentLookAt.enabled = true;
		// The look-at always faces along the path, and this offset pitches it 90 degrees about X.
		logic.MyPlayerPathFollowerAgentLookAt.RotationOffset = new Vector3(90,0,0);
		logic.MyPlayerPathFollowerAgentLookAt.Type = PathFollowerAgentLookAt.LookAtType.AlwaysForwards;

		// Subscribed on entry and unsubscribed in StateExit, so the finish event only triggers a
		// switch while this state is active.
		logic.MyObjectEventDispatcher.Subscribe<PathFollowerMovementFinishEvent>(OnPathFollowerMovementFinishEvent);
	}

	public override bool GetRotationWriteEnabled()
	{
		return false;
	}

	public override void StateExit(CharState intoState)
	{
		logic.UnregisterDisableXZInputRequest();

		rotate.SetRotationWriteEnabled(true);

		joints.SetJointUpdateEnabled(true);

		gravitySets.Pop(gravitySets.NoGravity);

		logic.ToggleCapsuleCollider(true);
      logic.Rotate.SetMode(PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick);
      // Rotation is reset to identity after the path look-at and its offset have tilted the
      // transform.
      logic.transform.rotation = Quaternion.identity;
		logic.MyPathFollowerAgent.enabled = false;
		logic.MyPlayerPathFollowerAgentLookAt.enabled = false;
		// Interrupting the tween and clearing the params stops path movement even when the state
		// is left before the path finishes.
		logic.MyPathFollowerAgent.PathFollower.Tween.InterruptTween();
		logic.MyPathFollowerAgent.Params = new PathFollower.InitialiseParams() { };

		logic.MyObjectEventDispatcher.Unsubscribe<PathFollowerMovementFinishEvent>(OnPathFollowerMovementFinishEvent);
	}

	public void SetJumpIntoLevelParams(PathFollower.InitialiseParams followerParams)
	{
		mPathFollowerParams = followerParams;
	}

	private void OnPathFollowerMovementFinishEvent(PathFollowerMovementFinishEvent eventParams)
	{
		stateLogic.SetState(GetPlayerState3DIdleOrMotion());
	}
}
