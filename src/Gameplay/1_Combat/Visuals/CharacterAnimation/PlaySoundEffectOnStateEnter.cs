/*
 * Plays the configured sound effect when the animator enters this state.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class PlaySoundEffectOnStateEnter : PlaySoundEffectOnStateEvent
{
    public override void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        this.PlaySoundEffect( animator, stateInfo, layerIndex );
    }
}
