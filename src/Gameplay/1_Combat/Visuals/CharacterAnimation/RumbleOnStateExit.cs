/*
 * Runs the configured rumble action when the animator exits this state.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class RumbleOnStateExit : RumbleOnStateEvent
{
    public override void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        Rumble( animator, stateInfo );
    }
}
