/*
 * Sets the configured bool parameter when the animator enters this state.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class SetAnimatorBoolOnStateEnter : SetAnimatorBoolOnStateEvent
{
    public override void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        this.SetBool( animator, stateInfo, layerIndex );
    }
}
