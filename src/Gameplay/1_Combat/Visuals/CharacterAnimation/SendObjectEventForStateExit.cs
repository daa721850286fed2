/*
 * On state exit, dispatches an AnimatorStateExitEvent to the ObjectEventDispatcher found on the
 * animator's object or its parents.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class SendObjectEventForStateExit : StateMachineBehaviour
{
    public override void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        var eventDispatcher = animator.GetComponentInParentWithAssert<ObjectEventDispatcher>();

        // Starts from the default parameters, then fills in the animator, state info and layer.
        var eventArgs           = AnimatorStateExitEvent.DefaultEventParams;
        eventArgs.Animator      = animator;
        eventArgs.StateInfo     = stateInfo;
        eventArgs.LayerIndex    = layerIndex;

        eventDispatcher.Dispatch( eventArgs );
    }
}
