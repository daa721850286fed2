using UnityEngine;

/// <summary>
/// Receives the trigger enter and exit events of the TriggerEventSender components that point at it.
/// </summary>
public interface ITriggerEventReceiver<TSender, TReceiver>
{
    void OnTriggerEnterEvent(Collider collider, TSender sender);

    void OnTriggerExitEvent(Collider collider, TSender sender);
}
