/*
 * Plays a randomly chosen return animation with time frozen, then reports Laylee collected once
 * the animator enters the return-end state. OnEnter freezes time and subscribes to animator state
 * events; OnExit unsubscribes and unfreezes. Collection therefore fires only while this behaviour
 * is active.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ComponentSettings/LayleeFlyBehaviour/LayleeFlyToInstant", fileName = "LayleeFlyToInstant")]
public class LayleeFlyToInstant : LayleeFlyBehaviour
{
    private static readonly int sAnimator2DLayleeReturnEndHash = Animator.StringToHash("2DLayleeReturnEnd");

    private PlayerAnimationHashItem mPlayingFlyAnimationHash; // Pick at random
    private TimeMachineStateID mTimeStateID;

    public override void OnEnter()
    {
        base.OnEnter();
        // Releases any freeze still held from an earlier entry before taking a new one.
        TimeMachine.instance.ResetTime(mTimeStateID);
        mTimeStateID = TimeMachine.instance.FreezeTime(TimeStateFlag.None);
        ((Component)Laylee.AnimationBlender).transform.localPosition = Vector3.zero;

        Laylee.ObjectEventDispatcher.Subscribe<AnimatorStateEnterEvent>(OnAnimatorStateEnterEvent);

        mPlayingFlyAnimationHash = PlayerAnimationHash.AnimatorState2DLayleeReturnList.PickRandom();
        Laylee.SnapToState(mPlayingFlyAnimationHash.Hash, mPlayingFlyAnimationHash.LayerID);
    }

    public override void OnExit()
    {
        base.OnExit();
        Laylee.ObjectEventDispatcher.Unsubscribe<AnimatorStateEnterEvent>(OnAnimatorStateEnterEvent);
        TimeMachine.instance.ResetTime(mTimeStateID);
    }

    private void OnAnimatorStateEnterEvent(AnimatorStateEnterEvent eventParams)
    {
        // Only the return-end state triggers collection.
        if (eventParams.StateInfo.shortNameHash == sAnimator2DLayleeReturnEndHash)
        {
            Laylee.OnCollected(true);
        }
    }
}
