/*
 * Plays the turn animation shortly before a path patroller reaches either end of a non-looping
 * path, and feeds the path speed to the animator each frame. mTurnTriggered allows one turn
 * trigger per leg: Turn sets it and the path follower's movement-finish event clears it. Looping
 * paths never turn and never subscribe to that event. For non-looping paths, OnEnable also sets
 * in-out sine easing.
 */
using UnityEngine;

public class IneptipusPatrollerController : MobileEnemyController
{
    private static readonly int sTurnHash = Animator.StringToHash("Turn");
    private static readonly int sSpeedHash = Animator.StringToHash("Speed");

    public float TurnAnimAnticipation;

    private bool mTurnTriggered = false;

    protected override void OnEnable()
    {
        base.OnEnable();

        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        mTurnTriggered = false;

        if (mPathFollower.Params.TweeningParams.Mode != TweenMode.Loop)
        {
            ObjEventDispatcher.Subscribe<PathFollowerMovementFinishEvent>(OnMovementFinish);
            // Overwrites the follower's easing on every enable, for non-looping paths only.
            mPathFollower.Params.TweeningParams.Ease = ETweens.InOutSine;
        }
    }

    private void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // Unsubscribes under the same condition that OnEnable used to subscribe.
        if (mPathFollower.Params.TweeningParams.Mode != TweenMode.Loop)
        {
            ObjEventDispatcher.Unsubscribe<PathFollowerMovementFinishEvent>(OnMovementFinish);
        }
    }

    public void Update()
    {
        if (CanTurn() && IsTimeToTurn())
        {
            Turn();
        }

        Animator.SetFloat(sSpeedHash, mPathFollower.NormalizedSpeed);
    }

    private bool CanTurn()
    {
        return mPathFollower.Params.TweeningParams.Mode != TweenMode.Loop && !mTurnTriggered;
    }

    private bool IsTimeToTurn()
    {
        // TurnAnimAnticipation is a fraction of path progress. With 0.1, a forward leg triggers
        // past 0.9 and a backward leg below 0.1.
        return (
            (mPathFollower.PathFollower.Direction == PathFollower.DirectionType.Forward && 
             mPathFollower.PathFollower.CurrentProgress > 1 - TurnAnimAnticipation) ||
            (mPathFollower.PathFollower.Direction == PathFollower.DirectionType.Backward &&
             mPathFollower.PathFollower.CurrentProgress < TurnAnimAnticipation)
        );
    }

    private void Turn()
    {
        Animator.SetTrigger(sTurnHash);
        mTurnTriggered = true;
    }

    private void OnMovementFinish(PathFollowerMovementFinishEvent obj)
    {
        mTurnTriggered = false;
    }

    protected override void SetDead(bool dead)
    {
        base.SetDead(dead);
        // Living bodies are kinematic with no gravity. Dead ones drop under physics.
        RigidBody.isKinematic = !dead;
        RigidBody.useGravity = dead;
    }
}
