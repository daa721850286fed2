/*
 * Base for the enter and exit hooks that clear the named animator trigger. Parameter is marked as
 * a trigger name.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class ResetAnimatorTriggerOnStateEvent : StateMachineBehaviour
{
    [AnimatorParameterAttribute( AnimatorControllerParameterType.Trigger )]
    public string Parameter;

    public void ResetTrigger( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        animator.ResetTrigger( Parameter );
    }
}
