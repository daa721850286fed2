/// <summary>
/// Sends a trigger event from a collider attached to the same gameobject to the snap to position triggers to see which objects are occupying
/// the snap to position trigger.
/// </summary>
public class PushPullHandleHolderSnapToPositionOccupierTriggerEventSender : TriggerEventSender<PushPullHandleHolderSnapToPositionOccupierTriggerEventSender,
    PushPullHandleHolder>
{
}
