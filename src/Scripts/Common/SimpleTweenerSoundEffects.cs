/*
 * Drives the sound effects of TweenSoundEffects from a SimpleTweener. The tweener's start and
 * finish events, filtered to this component's tweener, call the base start and finish hooks. On
 * start, the highest slope of the tween is stored. Speed is then reported as the current offset's
 * magnitude divided by that maximum.
 */
using UnityEngine;

public class SimpleTweenerSoundEffects : TweenSoundEffects
{
    [Tooltip("This is the SimpleTweener this component listens to, you can drag one in or otherwise it will default to one on this object")]
    public SimpleTweenerBase SimpleTweener;

    private float mMaxSpeed;

    protected override void Awake()
    {
        base.Awake();

        // Falls back to a SimpleTweenerBase on the same object when none was assigned.
        if (SimpleTweener == null)
            SimpleTweener = this.GetComponentWithAssert<SimpleTweenerBase>();

        // These subscriptions last until OnDestroy, so events keep arriving while this component
        // is disabled.
        ObjectEventDispatcher.Subscribe<SimpleTweenerTweenStartEvent>(OnTweenStartEvent);
        ObjectEventDispatcher.Subscribe<SimpleTweenerTweenFinishEvent>(OnTweenFinishEvent);
    }

    void OnDestroy()
    {
        ObjectEventDispatcher.Unsubscribe<SimpleTweenerTweenStartEvent>(OnTweenStartEvent);
        ObjectEventDispatcher.Unsubscribe<SimpleTweenerTweenFinishEvent>(OnTweenFinishEvent);
    }

    void OnTweenStartEvent(SimpleTweenerTweenStartEvent eventParams)
    {
        // The dispatcher delivers events from every tweener, so events from other tweeners are
        // ignored.
        if (eventParams.SimpleTweenerComponent != SimpleTweener)
            return;

        if (SpeedToParameter.IsValid())
        {
            // The maximum speed is worked out only when a speed parameter is set, and once for
            // each tween start.
            mMaxSpeed = SimpleTweener.Tween.GetMaxValueSlope().magnitude;
        }

        OnTweenerStart();
    }

    void OnTweenFinishEvent(SimpleTweenerTweenFinishEvent eventParams)
    {
        if (eventParams.SimpleTweenerComponent != SimpleTweener)
            return;

        OnTweenerFinish();
    }

    protected override float GetNormalisedSpeed()
    {
        // For example, an offset of magnitude 2 with a maximum slope of 4 gives 0.5.
        return SimpleTweener.Tween.GetOffset().magnitude / mMaxSpeed;
    }
}
