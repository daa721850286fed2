/*
 * Shared base for the enter and exit visual-effect behaviours. The inspector picks one of four
 * actions and an effect identifier. PlayVisualEffect finds the animator's VisualEffects component
 * and passes the identifier to the matching call. Because one instance is shared between
 * animators, it holds only configuration and no per-animator state.
 */
using UnityEngine;

[SharedBetweenAnimators]
public abstract class PlayVisualEffectOnStateEvent : StateMachineBehaviour
{
    public enum EventType
    {
        PlayOneShotEffect,
        PlayEffect,
        StopEffect,
        KillEffect,
    };
    
    public EventType Event;
    public string    EffectIdentifier;

    public void PlayVisualEffect( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        var visualEffects = animator.GetComponentWithAssert<VisualEffects>();
        switch ( Event )
        {
            case EventType.PlayOneShotEffect:
                visualEffects.PlayOneShotEffect( EffectIdentifier );
                break;
            case EventType.PlayEffect:
                visualEffects.PlayEffect( EffectIdentifier );
                break;
            case EventType.StopEffect:
                visualEffects.StopEffect( EffectIdentifier );
                break;
            case EventType.KillEffect:
                visualEffects.KillEffect( EffectIdentifier );
                break;
            // Values outside the enum do nothing.
            default:
                break;
        }
    }
}
