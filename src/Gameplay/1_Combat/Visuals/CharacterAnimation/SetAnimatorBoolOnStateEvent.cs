/*
 * Base for the enter and exit hooks that set the named bool parameter to Value. Parameter is
 * marked as a bool name.
 */
using UnityEngine;

[SharedBetweenAnimators]
public abstract class SetAnimatorBoolOnStateEvent : StateMachineBehaviour
{
    [AnimatorParameterAttribute( AnimatorControllerParameterType.Bool )]
    public string Parameter;
    public bool   Value;

    public void SetBool( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        animator.SetBool( Parameter, Value );
    }
}
