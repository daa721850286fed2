/*
 * Event payloads that carry a TriggerHitInfo for a child trigger's enter or exit;
 * CheckBodyHitTrigger reads the other collider and the trigger from it.
 */
using UnityEngine;

public class ChildTriggerEnteredEvent : EventParams
{
    public TriggerHitInfo mInfo;

    public ChildTriggerEnteredEvent() { }

    public ChildTriggerEnteredEvent(TriggerHitInfo info) { mInfo = info; }
}

public class ChildTriggerExitedEvent : EventParams
{
    public TriggerHitInfo mInfo;

    public ChildTriggerExitedEvent() { }

    public ChildTriggerExitedEvent(TriggerHitInfo info) { mInfo = info; }
}
