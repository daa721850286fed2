/*
 * Connects a SteppedSimpleTweenerBase to the base class's sound logic: it listens on the shared
 * dispatcher for tween start and finish events, ignores other tweeners' events, and supplies speed
 * normalised against the tweener's maximum.
 */
using UnityEngine;

public class SteppedSimpleTweenerSoundEffects : TweenSoundEffects
{
    [Tooltip("This is the SteppedSimpleTweener this component listens to, you can drag one in or otherwise it will default to one on this object")]
    public SteppedSimpleTweenerBase SimpleTweener;

    private float mMaxSpeed;

    protected override void Awake()
    {
        base.Awake();

        if (SimpleTweener == null)
            SimpleTweener = this.GetComponentWithAssert<SteppedSimpleTweenerBase>();

        // Subscribing must come after base.Awake, because the base fills ObjectEventDispatcher
        // when none was assigned.
        ObjectEventDispatcher.Subscribe<SimpleTweenerTweenStartEvent>(OnTweenStartEvent);
        ObjectEventDispatcher.Subscribe<SimpleTweenerTweenFinishEvent>(OnTweenFinishEvent);
    }

    private void OnDestroy()
    {
        ObjectEventDispatcher.Unsubscribe<SimpleTweenerTweenStartEvent>(OnTweenStartEvent);
        ObjectEventDispatcher.Unsubscribe<SimpleTweenerTweenFinishEvent>(OnTweenFinishEvent);
    }

    private void OnTweenStartEvent(SimpleTweenerTweenStartEvent eventParams)
    {
        if (eventParams.SimpleTweenerComponent != SimpleTweener)
        {
            return;
        }

        if (SpeedToParameter.IsValid())
        {
            // mMaxSpeed is only read when the speed parameter is valid; it is refreshed at each
            // start, before OnTweenerStart enables Update.
            mMaxSpeed = SimpleTweener.GetMaxSpeed();
        }

        OnTweenerStart();
    }

    private void OnTweenFinishEvent(SimpleTweenerTweenFinishEvent eventParams)
    {
        if (eventParams.SimpleTweenerComponent != SimpleTweener)
        {
            return;
        }

        OnTweenerFinish();
    }

    protected override float GetNormalisedSpeed()
    {
        // For example current 3 and max 6 give 0.5; a max of 0 yields Infinity or NaN rather than
        // an exception.
        return SimpleTweener.GetCurrentSpeed() / mMaxSpeed;
    }
}
