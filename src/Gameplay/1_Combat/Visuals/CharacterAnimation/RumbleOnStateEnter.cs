/*
 * Runs the configured rumble action when the animator enters this state.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class RumbleOnStateEnter : RumbleOnStateEvent
{
    public override void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        Rumble( animator, stateInfo );
    }
}
