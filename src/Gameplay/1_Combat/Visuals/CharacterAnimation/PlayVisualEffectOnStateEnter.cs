/*
 * Runs the configured visual-effect action when the animator enters this state.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class PlayVisualEffectOnStateEnter : PlayVisualEffectOnStateEvent
{
    public override void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        this.PlayVisualEffect( animator, stateInfo, layerIndex );
    }
}
