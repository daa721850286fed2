/// <summary>
/// Sends a trigger event from a collider attached to the same gameobject to the push pull handles.
/// </summary>
public class PushPullHandleHolderHandleTriggerEventSender : TriggerEventSender<PushPullHandleHolderHandleTriggerEventSender,
    PushPullHandleHolder>
{
}
