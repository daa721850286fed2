/*
 * Connects the magnet trigger's collider events to PlayerQuillMagnet.
 */
using UnityEngine;

public class PlayerQuillMagnetTriggerEventSender : TriggerEventSender<PlayerQuillMagnetTriggerEventSender, PlayerQuillMagnet>
{
}
