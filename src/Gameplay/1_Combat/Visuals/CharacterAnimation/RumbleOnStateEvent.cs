/*
 * Shared base for the enter and exit rumble behaviours. The chosen action and effect identifier go
 * to the animator's AnimationRumble component. Rumble, StartRumble, StopRumble and KillRumble each
 * map onto the method of the same name.
 */
using UnityEngine;

[SharedBetweenAnimators]
public abstract class RumbleOnStateEvent : StateMachineBehaviour
{
    public enum EventType
    {
        Rumble,
        StartRumble,
        StopRumble,
        KillRumble,
    };
    
    public EventType    Event;
    public string       EffectIdentifier;

    public void Rumble( Animator animator, AnimatorStateInfo stateInfo )
    {
        var animRumble = animator.GetComponentWithAssert<AnimationRumble>();
        switch ( Event )
        {
            case EventType.Rumble:
                animRumble.Rumble( EffectIdentifier );
                break;
            case EventType.StartRumble:
                animRumble.StartRumble( EffectIdentifier );
                break;
            case EventType.StopRumble:
                animRumble.StopRumble( EffectIdentifier );
                break;
            case EventType.KillRumble:
                animRumble.KillRumble( EffectIdentifier );
                break;
            // Out-of-range enum values are ignored.
            default:
                break;
        }
    }
}
