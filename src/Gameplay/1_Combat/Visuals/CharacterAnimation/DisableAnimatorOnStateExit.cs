/*
 * Switches the animator off as soon as this state is exited.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class DisableAnimatorOnStateExit : StateMachineBehaviour
{
    public override void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        animator.enabled = false;
    }
}
