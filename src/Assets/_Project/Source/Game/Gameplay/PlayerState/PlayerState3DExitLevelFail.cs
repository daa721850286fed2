/*
 * Failed level exit: the player walks a preset path with XZ input, joint updates, gravity and
 * rotation writes disabled. The player faces away from the level forward. SetExitLevelParams must
 * be called before entry, or the path follower starts with the default params and the player faces
 * forward. When the path follower reports that movement has finished, the state changes to 3D idle
 * or motion. StateExit undoes each setting and resets the path params.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState3DExitLevelFail : PlayerState
{
    private PathFollower.InitialiseParams mPathFollowerParams;
    /// <summary>
    /// Defaults to back, so -mLevelForward makes the player face Vector3.forward.
    /// </summary>
    private Vector3 mLevelForward = Vector3.back;

    public override void StateEnter(CharState fromState)
    {
        logic.RegisterDisableXZInputRequest();
        rotate.SetRotationWriteEnabled(GetRotationWriteEnabled());
        joints.SetJointUpdateEnabled(false);

        StateEnterStartDefaultAnimation(fromState, this);

        logic.Rotate.SetMode(PlayerRotate.Modes.ModeOverrideTransformRotationFixedUpdate);
        logic.Rotate.SetOverrideTransformRotation(Quaternion.LookRotation(-mLevelForward, Vector3.up));

        // Pushed on entry and popped with the same set on exit; the two must stay paired.
        gravitySets.Push(gravitySets.NoGravity);

        logic.MyPathFollowerAgent.Initialise(mPathFollowerParams);
        logic.MyPathFollowerAgent.enabled = true;

        // Subscribed only while the state is active; StateExit removes it.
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

        logic.Rotate.SetMode(PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick);

        logic.MyPathFollowerAgent.enabled = false;
        logic.MyPathFollowerAgent.PathFollower.Tween.InterruptTween();
        // Clearing the params means a later entry needs new SetExitLevelParams data.
        logic.MyPathFollowerAgent.Params = new PathFollower.InitialiseParams();

        logic.MyObjectEventDispatcher.Unsubscribe<PathFollowerMovementFinishEvent>(OnPathFollowerMovementFinishEvent);
    }

    public void SetExitLevelParams(PathFollower.InitialiseParams followerParams, Vector3 levelForward)
    {
        mPathFollowerParams = followerParams;
        mLevelForward = levelForward;
    }

    private void OnPathFollowerMovementFinishEvent(PathFollowerMovementFinishEvent eventParams)
    {
        stateLogic.SetState(GetPlayerState3DIdleOrMotion());
    }
}
