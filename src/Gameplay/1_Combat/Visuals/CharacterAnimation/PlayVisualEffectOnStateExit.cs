/*
 * Runs the configured visual-effect action when the animator exits this state.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class PlayVisualEffectOnStateExit : PlayVisualEffectOnStateEvent
{
    public override void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        this.PlayVisualEffect( animator, stateInfo, layerIndex );
    }
}
