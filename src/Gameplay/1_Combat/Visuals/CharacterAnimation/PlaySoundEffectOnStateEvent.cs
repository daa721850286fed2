/*
 * Shared base for the enter and exit sound behaviours. It finds the animator's SoundEffects
 * component and plays the configured Wwise event, optionally detached.
 */
using UnityEngine;

[SharedBetweenAnimators]
public abstract class PlaySoundEffectOnStateEvent : StateMachineBehaviour
{
    public AK.Wwise.Event   Event;
    public bool             PlayDetached;

    public void PlaySoundEffect( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        var soundEffects = animator.GetComponentWithAssert<SoundEffects>();
        soundEffects.PlaySoundEffect( (WwiseID)Event.ID, PlayDetached );
    }
}
