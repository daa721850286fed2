/*
 * When the animator leaves this state, destroys the object through its Destroy component.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class DestroyOnStateExit : StateMachineBehaviour
{
    public override void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        animator.GetComponentWithAssert<Destroy>().DestroyObject();
    }
}
