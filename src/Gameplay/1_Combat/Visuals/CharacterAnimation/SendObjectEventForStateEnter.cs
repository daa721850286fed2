/*
 * On state enter, dispatches an AnimatorStateEnterEvent to the ObjectEventDispatcher found on the
 * animator's object or its parents.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class SendObjectEventForStateEnter : StateMachineBehaviour
{
    public override void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        var eventDispatcher = animator.GetComponentInParentWithAssert<ObjectEventDispatcher>();

        // Starts from the event type's default parameters, then fills in the animator, state info
        // and layer.
        var eventArgs           = AnimatorStateEnterEvent.DefaultEventParams;
        eventArgs.Animator      = animator;
        eventArgs.StateInfo     = stateInfo;
        eventArgs.LayerIndex    = layerIndex;

        eventDispatcher.Dispatch( eventArgs );
    }
}
