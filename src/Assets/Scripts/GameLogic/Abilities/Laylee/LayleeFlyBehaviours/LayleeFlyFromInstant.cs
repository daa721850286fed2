/*
 * Plays Laylee's leave animation and reports that she has flown off once the animator enters the
 * leave-end state. OnEnter subscribes to animator state events and OnExit unsubscribes, so the
 * handler runs only while this behaviour is active.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ComponentSettings/LayleeFlyBehaviour/LayleeFlyFromInstant", fileName = "LayleeFlyFromInstant")]
public class LayleeFlyFromInstant : LayleeFlyBehaviour
{
    private static readonly int sAnimator2DLayleeLeaveEndHash = Animator.StringToHash("2DLayleeLeaveEnd");

    public override void OnEnter()
    {
        base.OnEnter();

        Laylee.ObjectEventDispatcher.Subscribe<AnimatorStateEnterEvent>(OnAnimatorStateEnterEvent);
        Laylee.SnapToState(PlayerAnimationHash.AnimatorState2DHitLayleeLeave.Hash, PlayerAnimationHash.AnimatorState2DHitLayleeLeave.LayerID);
    }

    public override void OnExit()
    {
        Laylee.ObjectEventDispatcher.Unsubscribe<AnimatorStateEnterEvent>(OnAnimatorStateEnterEvent);
        base.OnExit();
    }

    private void OnAnimatorStateEnterEvent(AnimatorStateEnterEvent eventParams)
    {
        // Other state entries are ignored; only the leave-end state triggers OnFlownOff.
        if (eventParams.StateInfo.shortNameHash == sAnimator2DLayleeLeaveEndHash)
        {
            Laylee.OnFlownOff();
        }
    }
}
