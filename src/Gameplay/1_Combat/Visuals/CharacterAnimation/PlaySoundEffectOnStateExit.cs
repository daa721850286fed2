/*
 * Plays the configured sound effect when the animator exits this state.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class PlaySoundEffectOnStateExit : PlaySoundEffectOnStateEvent
{
    public override void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        this.PlaySoundEffect( animator, stateInfo, layerIndex );
    }
}
