/*
 * Clears the configured trigger when the animator enters this state.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class ResetAnimatorTriggerOnStateEnter : ResetAnimatorTriggerOnStateEvent
{
    public override void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        this.ResetTrigger( animator, stateInfo, layerIndex );
    }
}
