/// <summary>
/// Sends a trigger event from a collider attached to the same gameobject to the shallow water tracker.
/// </summary>
public class ShallowWaterTrackerCollider : TriggerEventSender<ShallowWaterTrackerCollider,
    ShallowWaterTracker>
{
}
