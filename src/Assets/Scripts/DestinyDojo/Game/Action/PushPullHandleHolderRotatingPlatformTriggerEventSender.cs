/// <summary>
/// Sends a trigger event from a collider attached to the same gameobject to the push pull handles to see detect rotating platforms.
/// </summary>
public class PushPullHandleHolderRotatingPlatformTriggerEventSender : TriggerEventSender<PushPullHandleHolderRotatingPlatformTriggerEventSender,
    PushPullHandleHolder>
{
}
