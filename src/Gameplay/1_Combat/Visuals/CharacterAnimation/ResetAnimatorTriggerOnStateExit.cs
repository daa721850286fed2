/*
 * Clears the configured trigger when the animator exits this state.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class ResetAnimatorTriggerOnStateExit : ResetAnimatorTriggerOnStateEvent
{
    public override void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        this.ResetTrigger( animator, stateInfo, layerIndex );
    }
}
