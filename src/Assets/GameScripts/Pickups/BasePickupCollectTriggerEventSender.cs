/*
 * Binds the generic TriggerEventSender to this type and BasePickup, so child trigger colliders
 * report to the pickup.
 */
using UnityEngine;

public class BasePickupCollectTriggerEventSender : TriggerEventSender<BasePickupCollectTriggerEventSender, BasePickup>
{
}
