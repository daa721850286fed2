/*
 * Fires the animator's Blink trigger at random intervals between the minimum and maximum. OnEnable
 * schedules the first blink and each blink schedules the next, forming a chain that OnDisable
 * cancels. While paused, neither enabling nor disabling touches the chain.
 */
using UnityEngine;

public class CharacterBlink : MonoBehaviour
{
    public float MinBlinkInterval       = 0.1f;
    public float MaxBlinkInterval       = 1f;

    public float TimeTilNextBlink;

    /// <summary>
    /// Hash computed once and shared by all instances, avoiding string lookups per blink.
    /// </summary>
    static readonly int mBlinkTriggerHash = Animator.StringToHash( "Blink" );

    Animator mAnimator;

    float RandomDelay
    {
        get
        {
            return UnityEngine.Random.Range( MinBlinkInterval, MaxBlinkInterval );
        }
    }

    void Awake()
    {
        mAnimator = GetComponent<Animator>();
    }

    void OnEnable()
    {
        if ( Singleton<PauseController>.instance.IsPaused )
        {
            return;
        }

        Invoke( "TriggerBlink", RandomDelay );
    }

    void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        CancelInvoke();
    }

    void TriggerBlink()
    {
        mAnimator.SetTrigger( mBlinkTriggerHash );
        Invoke( "TriggerBlink", RandomDelay );
    }
}
