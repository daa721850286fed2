/*
 * Two event payloads, one for a tween starting and one for it finishing, each carrying a component
 * reference that starts as null.
 */
using UnityEngine;

public class SimpleTweenerTweenStartEvent : EventParams
{
    public Component SimpleTweenerComponent;

    public SimpleTweenerTweenStartEvent()
    {
        SimpleTweenerComponent = null;
    }
}

public class SimpleTweenerTweenFinishEvent : EventParams
{
    public Component SimpleTweenerComponent;

    public SimpleTweenerTweenFinishEvent()
    {
        SimpleTweenerComponent = null;
    }
}
