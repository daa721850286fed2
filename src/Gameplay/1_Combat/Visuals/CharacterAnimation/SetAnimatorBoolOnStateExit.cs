/*
 * Sets the configured bool parameter when the animator exits this state.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class SetAnimatorBoolOnStateExit : SetAnimatorBoolOnStateEvent
{
    public override void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        this.SetBool( animator, stateInfo, layerIndex );
    }
}
